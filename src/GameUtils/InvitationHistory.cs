/*
 * Persisted invitation record, kept under short serializer keys, covering the number of friends
 * invited, the inviter's social id and a daily count of invitation rewards. StoreInvitationReward
 * starts a window at the first reward and counts rewards; GetActualRewardDayCount clears both
 * fields once the window is older than SECONDS_PER_DAY.
 */
using GameDevWare.Serialization;
using UnityEngine;

namespace GameUtils
{
    [TypeSerializer(typeof(InvitationHistorySerializer))]
    public class InvitationHistory
    {
        [ExtendedDataMember("f", null, DataMemberSerializationOptions.Compact)]
        public int FriendsInvited { get; set; }

        [ExtendedDataMember("si", null, DataMemberSerializationOptions.Compact)]
        public string InviterSocialId { get; set; }

        [ExtendedDataMember("rdst", null, DataMemberSerializationOptions.Compact)]
        public int RewardDayStartTime { get; set; }

        [ExtendedDataMember("rdc", null, DataMemberSerializationOptions.Compact)]
        public int RewardDayCount { get; set; }

        [ExtendedDataMember("afi", null, DataMemberSerializationOptions.Compact)]
        public bool AllFriendsInvited { get; set; }

        /// <summary>
        /// Analytics receives the totals before and after the addition, and is skipped when no
        /// analytics instance exists.
        /// </summary>
        public void AddInviteFriends(int amount)
        {
            int prevFriendsInvited = FriendsInvited;
            FriendsInvited += amount;
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackNewFriendsInvited(prevFriendsInvited, FriendsInvited);
            }
        }

        /// <summary>
        /// Fills the inviter id from the friends platform only while it is still empty, so a known
        /// inviter is never replaced.
        /// </summary>
        public void UpdateFBInviterId()
        {
            if (string.IsNullOrEmpty(InviterSocialId))
            {
                // update InviterSocialId with paramter from FB
                InviterSocialId = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFBInviterId();
                if (!string.IsNullOrEmpty(InviterSocialId))
                {
                    Debug.Log("Update inviter social id = " + InviterSocialId);
                }
            }
        }

        public void StoreInvitationReward()
        {
            if (RewardDayCount == 0)
            {
                RewardDayStartTime = DateTimeUtils.GetCurrentTime();
            }

            RewardDayCount += 1;
        }

        /// <summary>
        /// Reading also resets stale state: for a window started at T, any call after T plus
        /// SECONDS_PER_DAY sets both fields to 0 and returns 0.
        /// </summary>
        public int GetActualRewardDayCount()
        {
            if (DateTimeUtils.GetCurrentTime() > RewardDayStartTime + QuavitoSettings.SECONDS_PER_DAY)
            {
                RewardDayStartTime = 0;
                RewardDayCount = 0;
            }

            return RewardDayCount;
        }
    }
}
