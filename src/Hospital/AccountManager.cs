using System;
using System.Collections;
using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;
using Facebook.Unity;
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The player's account: which save this identity plays, and the login providers (Facebook,
    /// Game Center) linked to it. At start it reads the identity's account row and, when a signed-in
    /// provider is linked to another save, lets the player choose between the local and the cloud
    /// save. Works from the loading scene on (with the sign-in credentials) and survives scene loads.
    /// </summary>
    public class AccountManager : LoadingAWSConnector
    {
        /// <summary>
        /// A save found in the cloud for a login provider, offered against the local one.
        /// </summary>
        public class UserSaveItem
        {
            public UserModel.Providers Provider;
            public string ProviderID;
            public string SaveID;
            public int Level = 1;
        }

        private const string CHOSEN_SAVE_KEY = "Account_ChosenSaveID";

        public static event Action OnFacebookFriendsUpdate;

        private static AccountManager instance;

        /// <summary>
        /// The Facebook friends who play the game; filled only while Facebook is connected.
        /// </summary>
        public List<IFollower> FbFriends = new List<IFollower>();

        private UserModel userModel;
        private string facebookID;
        private Action onSaveChosen;

        public static AccountManager Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("No instance of AccountManager was found!");
                }
                return instance;
            }
        }

        public bool IsFacebookConnected
        {
            get { return !string.IsNullOrEmpty(facebookID); }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            OnAwake();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        #region start

        /// <summary>
        /// Settles CognitoEntry.saveID for this session, then calls onChosen: the save picked on this
        /// device earlier, else the save the identity's account row names, else the identity's own
        /// save. A new identity gets its account row written. When the server cannot be read the
        /// local choice stands.
        /// </summary>
        public void ChooseSave(Action onChosen)
        {
            onSaveChosen = onChosen;
            facebookID = FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null;
            string identity = AWSSettings.Cognito;
            string chosen = PlayerPrefs.GetString(CHOSEN_SAVE_KEY, string.Empty);
            CognitoEntry.saveID = !string.IsNullOrEmpty(chosen) ? chosen : identity;

            if (string.IsNullOrEmpty(identity))
            {
                FinishChoice();
                return;
            }

            Context.LoadAsync<UserModel>(identity, result =>
            {
                if (result.Exception != null)
                {
                    Debug.LogWarning("Account could not be read, the local save is played: " + result.Exception.Message);
                    FinishChoice();
                    return;
                }

                if (result.Result == null)
                {
                    userModel = new UserModel() { ID = identity, SaveID = CognitoEntry.saveID };
                    PostUserModel();
                }
                else
                {
                    userModel = result.Result;
                    if (!string.IsNullOrEmpty(userModel.SaveID))
                    {
                        CognitoEntry.saveID = userModel.SaveID;
                    }
                    else
                    {
                        userModel.SaveID = CognitoEntry.saveID;
                        PostUserModel();
                    }
                }
                CheckProviderSaves();
            });
        }

        /// <summary>
        /// A provider signed in on this device whose link points at another save offers that save,
        /// once the main scene has loaded the local one that the chooser shows beside it.
        /// </summary>
        private void CheckProviderSaves()
        {
            if (!IsFacebookConnected)
            {
                FinishChoice();
                return;
            }

            FindProviderSave(UserModel.Providers.FACEBOOK, facebookID, item =>
            {
                FinishChoice();
                if (item != null && item.SaveID != CognitoEntry.saveID)
                {
                    StartCoroutine(OfferWhenHomeLoaded(item));
                }
            });
        }

        private IEnumerator OfferWhenHomeLoaded(UserSaveItem item)
        {
            yield return new WaitUntil(() => HospitalAreasMapController.HomeMapLoaded);
            OfferCloudSave(item);
        }

        private void FindProviderSave(UserModel.Providers provider, string providerID, Action<UserSaveItem> onFound)
        {
            Context.LoadAsync<ProviderModel>(providerID, result =>
            {
                if (result.Exception != null || result.Result == null || string.IsNullOrEmpty(result.Result.SaveID))
                {
                    onFound(null);
                    return;
                }

                UserSaveItem item = new UserSaveItem()
                {
                    Provider = provider,
                    ProviderID = providerID,
                    SaveID = result.Result.SaveID,
                    Level = result.Result.Level
                };
                Context.LoadAsync<PublicSaveModel>(item.SaveID, saveResult =>
                {
                    if (saveResult.Exception == null && saveResult.Result != null)
                    {
                        item.Level = saveResult.Result.Level;
                    }
                    onFound(item);
                });
            });
        }

        /// <summary>
        /// Shows the local-or-cloud choice in the game; the cloud save is loaded when it is chosen
        /// (ForceConnect...), and the local one plays on otherwise.
        /// </summary>
        private void OfferCloudSave(UserSaveItem item)
        {
            GameObject panel = UIManager.onGetPanelReference != null ? UIManager.onGetPanelReference(UiPanel.ChooseAccount) : null;
            ChoseAccountInitializer chooser = panel != null ? panel.GetComponent<ChoseAccountInitializer>() : null;
            if (chooser == null)
            {
                Debug.LogWarning("No account chooser; the local save is played.");
                return;
            }

            chooser.Initialize(item);
            if (UIManager.onShowPanel != null)
            {
                UIManager.onShowPanel(UiPanel.ChooseAccount);
            }
        }

        private void FinishChoice()
        {
            Action done = onSaveChosen;
            onSaveChosen = null;
            if (done != null)
            {
                Debug.Log("Playing save " + CognitoEntry.saveID);
                done();
            }
        }

        #endregion

        #region providers

        /// <summary>
        /// Signs in to Facebook; a Facebook user linked to another save is offered that save, else
        /// the user is linked to the save played here.
        /// </summary>
        public void ConnectToFacebook(bool askForFriends, SocialEntryPoint entryPoint)
        {
            FB.LogInWithReadPermissions(askForFriends ? new[] { "public_profile", "user_friends" } : new[] { "public_profile" }, result =>
            {
                if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
                {
                    Debug.LogWarning(string.Format("Facebook login from {0} not completed: {1}", entryPoint, result.Cancelled ? "cancelled" : result.Error));
                    return;
                }
                facebookID = result.AccessToken.UserId;
                FindProviderSave(UserModel.Providers.FACEBOOK, facebookID, item =>
                {
                    if (item != null && item.SaveID != CognitoEntry.saveID)
                    {
                        OfferCloudSave(item);
                    }
                    else
                    {
                        Link(UserModel.Providers.FACEBOOK, facebookID);
                    }
                });
            });
        }

        public void ToggleFacebookStatus()
        {
            if (IsFacebookConnected)
            {
                Unlink(UserModel.Providers.FACEBOOK);
                FB.LogOut();
                facebookID = null;
                FbFriends.Clear();
                if (OnFacebookFriendsUpdate != null)
                {
                    OnFacebookFriendsUpdate();
                }
            }
            else
            {
                ConnectToFacebook(false, SocialEntryPoint.Settings);
            }
        }

        public void ToggleGameCenterStatus()
        {
            if (userModel != null && !string.IsNullOrEmpty(userModel.GameCenterID))
            {
                Unlink(UserModel.Providers.GAMECENTER);
            }
            else if (!Social.localUser.authenticated)
            {
                Debug.LogWarning("Game Center: the local player is not signed in.");
            }
        }

        public void ForceConnectToFacebook(UserSaveItem item)
        {
            SwitchToSave(item);
        }

        public void ForceConnectToGameCenter(UserSaveItem item)
        {
            SwitchToSave(item);
        }

        /// <summary>
        /// The player chose the cloud save linked to a provider: this device and this identity play
        /// it from now on, and it is loaded.
        /// </summary>
        private void SwitchToSave(UserSaveItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.SaveID))
            {
                return;
            }

            CognitoEntry.saveID = item.SaveID;
            PlayerPrefs.SetString(CHOSEN_SAVE_KEY, item.SaveID);
            PlayerPrefs.Save();
            if (userModel != null)
            {
                userModel.SaveID = item.SaveID;
                userModel.SetProviderID(item.Provider, item.ProviderID);
                PostUserModel();
            }

            if (UIManager.onClosePanel != null)
            {
                // The chooser and the local game's open panels (a tutorial's placement, a popup) go
                // before the cloud save is put on the map.
                foreach (UIComponent panel in UIManager.getStack().ToArray())
                {
                    UIManager.onClosePanel(panel.panelType);
                }
            }

            if (SaveDynamoConnector.Instance != null)
            {
                SaveDynamoConnector.Instance.LoadGame(false);
            }
        }

        private void Link(UserModel.Providers provider, string providerID)
        {
            AccountDynamoConnector.Instance.PostProvider(new ProviderModel() { ProviderID = providerID, SaveID = CognitoEntry.saveID }, null,
                ex => Debug.LogWarning("Provider link not written: " + ex.Message));
            if (userModel != null)
            {
                userModel.SetProviderID(provider, providerID);
                PostUserModel();
            }
        }

        private void Unlink(UserModel.Providers provider)
        {
            if (userModel == null)
            {
                return;
            }
            string providerID = userModel.GetProviderID(provider);
            userModel.SetProviderID(provider, null);
            PostUserModel();
            if (!string.IsNullOrEmpty(providerID))
            {
                Context.DeleteAsync<ProviderModel>(providerID, result =>
                {
                    if (result.Exception != null)
                    {
                        Debug.LogWarning("Provider link not removed: " + result.Exception.Message);
                    }
                });
            }
        }

        private void PostUserModel()
        {
            Debug.Log(userModel.Preety());
            Context.SaveAsync(userModel, result =>
            {
                if (result.Exception != null)
                {
                    Debug.LogWarning("Account not written: " + result.Exception.Message);
                }
            });
        }

        #endregion
    }
}
