/*
 * Maps one row of the Contributor table, keyed by EventID and SaveID, and converts it to and from
 * comma-separated text.
 */
using System;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

namespace Hospital
{
    [DynamoDBTable ("Contributor")]
	public class ContributorModel
	{
        [DynamoDBProperty]
        public int amount;
		
        [DynamoDBHashKey]
        public string EventID;
		
        [DynamoDBRangeKey]
        public string SaveID;

		public string toString ()
		{
			return EventID + "," + SaveID + "," + amount;
		}

		/// <summary>
		/// Parses toString output, e.g. "e1,s9,40" gives amount 40; any other part count returns
		/// null.
		/// </summary>
		public static ContributorModel GetInstance (string data)
		{
			var split = data.Split (',');
			if (split.Length != 3) {
				return null;
			}
			return (new ContributorModel {EventID = split [0], SaveID = split [1], amount = Int32.Parse (split [2])});
		}
	}
}
