/*
 * Request body carrying a friend's id, serialized under the key "friend_id".
 */
using GameDevWare.Serialization;

namespace Assets.Scripts.Network.DTOs
{
    [TypeSerializer(typeof(ExtendedSaveItemSerializer<ConnectFriendByIdRequest>))]
    public class ConnectFriendByIdRequest
    {
        [ExtendedDataMember("friend_id")]
        public int friendsId;
    }
}
