/*
 * Data holder for an invitation event: its type, amount, balance, lives and depositor flag.
 */
using UnityEngine;

namespace GameUtils
{
    public class InviteParams
    {
        public InvitationType type;

        public int amount;

        public BalanceParams balanceParams;

        public int lives;

        public bool isDepositor;
    }
}
