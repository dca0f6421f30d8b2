// Stand-in for Amazon.CognitoIdentity.CognitoAWSCredentials (AWS SDK for Unity): one identity id for this machine, kept in a file.
using System;
using System.IO;
using Amazon.Runtime;
using Amazon.DynamoDBv2.DataModel;

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        const string IdentityFileName = "cognito_identity.txt";
        static readonly object fileLock = new object();

        readonly RegionEndpoint region;
        string identityId;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            if (region == null)
            {
                throw new ArgumentNullException("region");
            }
            IdentityPoolId = identityPoolId;
            this.region = region;
        }

        public string IdentityPoolId { get; private set; }

        /// <summary>Answers, on the frame loop, the "region:GUID" id made once for this machine and kept in the data folder.</summary>
        public void GetIdentityIdAsync(AmazonCognitoIdentityCallback<string> callback)
        {
            string id = null;
            Exception error = null;
            try
            {
                id = GetIdentityId();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            AmazonCognitoIdentityResult<string> result = new AmazonCognitoIdentityResult<string>(error == null ? id : null, error);
            if (callback != null)
            {
                FrameCallbacks.Enqueue(() => callback(result));
            }
        }

        string GetIdentityId()
        {
            if (identityId != null)
            {
                return identityId;
            }
            lock (fileLock)
            {
                string folder = DynamoDBContext.DataRoot();
                string path = Path.Combine(folder, IdentityFileName);
                string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                if (id.Length == 0)
                {
                    // The id is made here and kept in a file under the data folder, while the
                    // SDK's class gets it from the Cognito service. The pool id is therefore never
                    // used or checked in this stub.
                    id = region.SystemName + ":" + Guid.NewGuid().ToString("D");
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(path, id);
                }
                identityId = id;
                return id;
            }
        }
    }
}
