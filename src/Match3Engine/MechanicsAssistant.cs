using System;
using System.Collections.Generic;

namespace Match3Engine
{
    /// <summary>Which chip kinds a rainbow or a butterfly leaves alone (by class name).</summary>
    public class MechanicsAssistant : MonoSingleton<MechanicsAssistant>
    {
        public List<string> rainbowBlockedChips = new List<string>();
        public List<string> butterflyBlockedChips = new List<string>();

        public bool IsElementBlocked(Type elementType, List<string> blocked)
        {
            return blocked.Contains(elementType.Name);
        }
    }
}
