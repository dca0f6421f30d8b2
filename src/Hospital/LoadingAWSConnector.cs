/*
 * Abstract Unity base class that builds one DynamoDB client and object-persistence context per
 * component on first use. It takes its credentials from AWSSettings.Instance and its region from
 * DynamoRegion.
 */
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

namespace Hospital
{
	public abstract class LoadingAWSConnector : MonoBehaviour 
	{
		public string DynamoRegion = Amazon.RegionEndpoint.EUWest1.SystemName;

		private IAmazonDynamoDB _ddbClient;
		private DynamoDBContext _context;

		private RegionEndpoint _DynamoRegion
		{
			get { return RegionEndpoint.GetBySystemName (DynamoRegion); }
		}

		protected IAmazonDynamoDB Client
		{
			get
			{
				if (_ddbClient == null)
				{
					// AWSSettings.Instance must already exist here, and the region is read only at
					// this point.
					_ddbClient = new AmazonDynamoDBClient (AWSSettings.Instance.Credentials, _DynamoRegion);
				}

				return _ddbClient;
			}
		}

		protected DynamoDBContext Context
		{
			get
			{
				if (_context == null)
				{
					_context = new DynamoDBContext (Client, new DynamoDBContextConfig
						{
							Conversion = DynamoDBEntryConversion.V2
						});
				}

				return _context;
			}
		}

		/// <summary>
		/// Unity does not call this by itself, so subclasses have to call it themselves.
		/// </summary>
		protected void OnAwake () {
			Amazon.UnityInitializer.AttachToGameObject (this.gameObject);
		}

	}
}
