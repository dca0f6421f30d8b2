/*
 * Two classes map rows of the same DynamoDB table, PharmacyOrdersAdvertised, on top of
 * PharmacyOrder, and each converts to and from a '!'-separated string. The older form has exactly
 * six fields. The current form appends isFriendOffer and isVisited and parses six to eight fields,
 * so it also reads six-field strings.
 */
using System;
using Amazon.DynamoDBv2.DataModel;
using IsoEngine;
using UnityEngine;

namespace Hospital {
    [DynamoDBTable("PharmacyOrdersAdvertised")]
    public class OldPharmacyOrderAdvertised : PharmacyOrder {
        public OldPharmacyOrderAdvertised(long expiration) {
            expirationDate = expiration;
        }

        public OldPharmacyOrderAdvertised() {
        }

        public override string ToString() {
            // Fields must not themselves contain '!', because Parse splits on every '!' and
            // expects this exact order.
            return UserID+"!"+ID+"!"+medicine+"!"+
                amount+"!"+pricePerUnit+"!"+bought;
        }

        /// <summary>
        /// new hides a static Parse on PharmacyOrder, so a call made as PharmacyOrder.Parse still
        /// runs the base version.
        /// </summary>
        public static new OldPharmacyOrderAdvertised Parse(string str) {
            OldPharmacyOrderAdvertised a = new OldPharmacyOrderAdvertised();
            string[] sp = str.Split('!');
            // Needs exactly six parts, so an eight-part string written by PharmacyOrderAdvertised
            // is rejected here.
            if (sp.Length != 6) {
                throw new IsoException("COuld not parse string for pharmacy order advertised "+str);
            }
            a.UserID = sp[0];
            a.ID = sp[1];
            a.medicine = MedicineRef.Parse(sp[2]);
            // int.Parse and bool.Parse throw FormatException on bad text, not IsoException;
            // bool.Parse reads the "True"/"False" that bool concatenation writes.
            a.amount = int.Parse(sp[3]);
            a.pricePerUnit = int.Parse(sp[4]);
            a.bought = bool.Parse(sp[5]);
            return a;
        }
    }

    [DynamoDBTable("PharmacyOrdersAdvertised")]
    public class PharmacyOrderAdvertised : PharmacyOrder {
        public PharmacyOrderAdvertised(long expiration) {
            expirationDate = expiration;
        }

        public PharmacyOrderAdvertised() {
        }

        public override string ToString() {
            return UserID + "!" + ID + "!" + medicine + "!" +
                amount + "!" + pricePerUnit + "!" + bought + "!" + isFriendOffer + "!"+isVisited;
        }

        public static new PharmacyOrderAdvertised Parse(string str) {
            PharmacyOrderAdvertised a = new PharmacyOrderAdvertised();
            string[] sp = str.Split('!');
            // Six parts are the minimum and parts past the eighth are ignored. A six-part string
            // leaves isFriendOffer and isVisited as a new object has them; a seven-part string
            // sets only isFriendOffer.
            if (sp.Length < 6) {
                throw new IsoException("COuld not parse string for pharmacy order advertised " + str);
            }
            a.UserID = sp[0];
            a.ID = sp[1];
            a.medicine = MedicineRef.Parse(sp[2]);
            a.amount = int.Parse(sp[3]);
            a.pricePerUnit = int.Parse(sp[4]);
            a.bought = bool.Parse(sp[5]);
            if (sp.Length > 6) {
                a.isFriendOffer = bool.Parse(sp[6]);

            }
            if (sp.Length>7) {
                a.isVisited = bool.Parse(sp[7]);
            }
            return a;
        }
    }
}
