/*
 * Abstract Unity component that gives subclasses a DynamoDB client and object-mapping context,
 * each built on first use and then cached. Credentials come from CognitoEntry when IsOnMainScene
 * is set and from AWSSettings otherwise, with the region named by DynamoRegion. Context wraps the
 * same cached client.
 */
using UnityEngine;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital {
    public abstract class AWSConnector : MonoBehaviour {
        public bool IsOnMainScene;
        private IAmazonDynamoDB _ddbClient;
        private DynamoDBContext _context;
        public string DynamoRegion = RegionEndpoint.EUWest1.SystemName;
        RegionEndpoint _DynamoRegion {
            get {
                return RegionEndpoint.GetBySystemName(DynamoRegion);
            }
        }

        protected IAmazonDynamoDB Client {
            get {
                if (_ddbClient == null) {
                    // IsOnMainScene and DynamoRegion are read only here, at first creation, so
                    // changing them afterwards does not affect the cached client.
                    _ddbClient = new AmazonDynamoDBClient(IsOnMainScene?CognitoEntry.Instance.Credentials:AWSSettings.Instance.Credentials, _DynamoRegion);
                }
                return _ddbClient;
            }
        }

        protected DynamoDBContext Context {
            get {
                if (_context == null) {
                    _context = new DynamoDBContext(Client, new DynamoDBContextConfig {
                        Conversion = DynamoDBEntryConversion.V2
                    });
                }
                return _context;
            }
        }
    }
}
