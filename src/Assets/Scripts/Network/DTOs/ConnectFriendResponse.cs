/*
 * Data object for the friends-list response. newIds and friends are read from the serialized keys
 * "newIds" and "list". Each FriendInfo carries a numeric id, a Facebook id, a name and an avatar
 * id kept as a string.
 */
using GameDevWare.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Network.DTOs
{
    [TypeSerializer(typeof(ExtendedSaveItemSerializer<ConnectFriendResponse>))]
    public class ConnectFriendResponse
    {
        [ExtendedDataMember("newIds", null, DataMemberSerializationOptions.Default, null)]
        public List<int> newIds;

        [ExtendedDataMember("list", null, DataMemberSerializationOptions.Default, null)]
        public List<ConnectFriendResponse.FriendInfo> friends;

        /// <summary>
        /// Example: newIds [3, 5] and one friend with id 3 and name A give "new ids:[3 5]; all ids:
        /// [{id:3, name: A}]". If either list is null, Select throws.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "new ids:[{0}]; all ids: [{1}]",
                string.Join(" ", newIds.Select(x => x.ToString()).ToArray()),
                string.Join(";", friends
                    .Select(x => string.Format("{{id:{0}, name: {1}}}", x.id, x.name))
                    .ToArray()));
        }

        [Serializable]
        public class FriendInfo
        {
            public int id;
            public string fbid;
            public string name;
            public string aid;
        }
    }
}
