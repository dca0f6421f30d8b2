/*
 * Stores a Facebook ID paired with a save ID in DynamoDB through a scene-level singleton. Awake
 * registers the component as the shared instance. AddNewFacebookUser builds the record and queues
 * the save on AWSSynchronizer instead of writing at once, and the outcome is only logged.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    public class FacebookFriendsDynamoConnector : AWSConnector
    {
        private static FacebookFriendsDynamoConnector instance;

        public static FacebookFriendsDynamoConnector Instance
        {
            get
            {
                // The getter still returns null after warning, so callers must check the result.
                if (instance == null)
                {
                    Debug.LogWarning("There is no FacebookFriendsDynamoConnector instance on scene!");
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance != null)
            {
                Debug.LogWarning("There are possibly multiple instances of FacebookFriendsDynamoConnector on scene!");
            }

            // Each Awake overwrites the stored instance even after warning, so the last component
            // to wake is the one returned.
            instance = this;
        }

        public void AddNewFacebookUser(string facebookID, string saveID)
        {
            var facebookUser = new FacebookUsersRequest() { FacebookID = facebookID, SaveID = saveID };


            AWSSynchronizer.Instance.AddTaskToQueue(new AWSSynchronizer.AWSTask(() =>
            {
                // Success or failure is only written to the log; the caller gets no result back.
                Context.SaveAsync<FacebookUsersRequest>(facebookUser, (result) =>
                {
                    if (result.Exception != null)
                    {
                        Debug.Log("cannot add user because of error " + result.Exception.ToString());
                    }

                    else
                    {
                        Debug.Log("successfully added user");
                    }
                });
            }));
        }

        public List<FacebookUsersRequest> FindFriendsSaves(List<string> friendsFacebookIDs)
        {
            return null;
        }

        public void FindSingleFacebookUser(string facebookID)
        {

        }


    }
}
