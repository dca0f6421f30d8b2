// Stand-in for Amazon.CognitoIdentity.AmazonCognitoIdentityResult<T> (AWS SDK for Unity): the answer handed to a Cognito callback.
using System;

namespace Amazon.CognitoIdentity
{
    public delegate void AmazonCognitoIdentityCallback<TResponse>(AmazonCognitoIdentityResult<TResponse> result);

    public class AmazonCognitoIdentityResult<TResponse>
    {
        public AmazonCognitoIdentityResult(TResponse response, Exception exception)
        {
            Response = response;
            Exception = exception;
        }

        public TResponse Response { get; private set; }

        /// <summary>Null on success.</summary>
        public Exception Exception { get; private set; }
    }
}
