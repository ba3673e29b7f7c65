/*
 * Implements Unity's social local-user and profile interfaces with plain settable properties, so
 * no data comes from any service, and the callbacks in DummyUser report success at once.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace CalbeVio.Social.EditorDummy
{
    class DummyUserProfile : IUserProfile
    {
        public DummyUserProfile()
        {
        }

        public string userName { get; set; }

        public string id { get; set; }

        public bool isFriend { get; set; }

        public UserState state { get; set; }

        public Texture2D image { get; set; }
    }

    class DummyUser : ILocalUser, IUserProfile
    {
        public DummyUser()
        {
        }

        /// <summary>
        /// Calls the callback synchronously with true but leaves authenticated unchanged, so it
        /// stays false unless set; a null callback throws.
        /// </summary>
        public void Authenticate(System.Action<bool> callback)
        {
            callback(true);
        }

        public void LoadFriends(System.Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// Stays null until assigned, because LoadFriends does not fill it.
        /// </summary>
        public IUserProfile[] friends { get; set; }

        public bool authenticated { get; set; }

        public bool underage { get; set; }

        public string userName { get; set; }

        public string id { get; set; }

        public bool isFriend { get; set; }

        public UserState state { get; set; }

        public Texture2D image { get; set; }
    }
}
