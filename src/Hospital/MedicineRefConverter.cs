/*
 * Maps MedicineRef values to and from DynamoDB string attributes using MedicineRef's ToString and
 * Parse, so those two must stay inverse.
 */
using UnityEngine;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;

namespace Hospital
{
	public class MedicineRefConverter : IPropertyConverter
	{
		#region IPropertyConverter implementation

		public object FromEntry(DynamoDBEntry entry)
		{
			Primitive p = entry as Primitive;
			// Missing entries, non-string values and empty strings all become null without
			// reaching Parse.
			if (p == null || !(p.Value is string) || string.IsNullOrEmpty((string)p.Value))
				return null;

			return MedicineRef.Parse(p.Value as string);
		}

		public DynamoDBEntry ToEntry(object value)
		{
			MedicineRef medRef = value as MedicineRef;
			// A null reference is written as an empty Primitive.
			if (medRef == null)
				return new Primitive();
			
			string data = medRef.ToString();
			
			return new Primitive(data);
		}

		#endregion
	}
}
