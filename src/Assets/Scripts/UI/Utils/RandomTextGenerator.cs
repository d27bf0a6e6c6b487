/*
 * Builds random strings of uppercase letters and digits, all drawn from one shared System.Random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.UI.Utils
{
    public class RandomTextGenerator
    {
        private const string ALLOWED_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        private static Random random = new Random();

        public static string RandomString(int length)
        {
            // The alphabet is repeated length times so that each copy yields one random character.
            // A length of 0 gives an empty string, and a negative length makes Enumerable.Repeat
            // throw.
            IEnumerable<string> repeat = Enumerable.Repeat(ALLOWED_CHARS, length);
            Func<string, char> selector = (s) => 
            {
                return s[random.Next(s.Length)];
            };
            var result = new string(
                repeat.Select(selector).ToArray());
            return result;
        }
    }

}
