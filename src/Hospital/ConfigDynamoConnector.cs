/*
 * Reads named configuration records from DynamoDB through the inherited Context, and GetVersion
 * asks for the "version" record. While UsingAWS is false, the failure callback gets an exception
 * and no request is made. Results come back asynchronously through the callbacks. Instance returns
 * whichever component ran Awake last.
 */
using System;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
	public class ConfigDynamoConnector : AWSConnector
	{
		private static ConfigDynamoConnector instance;

		public delegate void OnSuccessCallback(string value, ConfigModel config, bool secondValue = false);
		public delegate void OnFailureCallback(Exception ex);

		public bool UsingAWS = true;

		public void GetVersion(OnSuccessCallback onSuccess = null, OnFailureCallback onFailure = null)
		{
			GetOption("version", onSuccess, onFailure);
		}

		void GetOption(string key, OnSuccessCallback onSuccess = null, OnFailureCallback onFailure = null)
		{
			if(!UsingAWS) {
				if(onFailure != null) onFailure.Invoke(new Exception("AWS Functionality Off"));
				return;
			}

			Context.LoadAsync<ConfigModel>(key,
			(result) => {
				if(result.Exception == null)
				{
					// A missing record gives a null value, a null config and true. Otherwise the
					// callback gets the record's Value, the record itself and its
					// IsInMaintenanceMode() result.
					if (onSuccess != null) onSuccess.Invoke(result.Result == null ? null : result.Result.Value, result.Result, result.Result == null ? true : result.Result.IsInMaintenanceMode());
				}
				else
				{
					if(onFailure != null) onFailure.Invoke(result.Exception);
				}
			});
		}

		public static ConfigDynamoConnector Instance
		{
			get
			{
				if(instance == null) UnityEngine.Debug.LogWarning("No instance of ConfigDynamoConnector was found on scene!");
				return instance;
			}
		}

		void Awake()
		{
			// The newest instance always replaces the stored one, with a warning if a different
			// one was already stored.
			if (instance != null && instance != this) UnityEngine.Debug.LogWarning("Multiple instances of ConfigDynamoConnector entrypoint were found!");

			instance = this;
		}
	}
}
