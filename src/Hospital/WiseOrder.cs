/*
 * Order type with a compact five-field '!'-separated string form, holding no user or ID, which
 * Parse reads back.
 */
using System;
using Amazon.DynamoDBv2.DataModel;
using IsoEngine;
using UnityEngine;

namespace Hospital {

    public class WiseOrder : PharmacyOrder {

        public WiseOrder() {
        }

        public override string ToString() {
            return medicine +"!"+ amount + "!"+pricePerUnit+"!"+bought + "!"+sortOrder;
        }

        /// <summary>
        /// Expects medicine, amount, price, bought and sortOrder in the order ToString writes them.
        /// A string with fewer than five parts throws IndexOutOfRangeException, and extra parts are
        /// ignored.
        /// </summary>
        public static new WiseOrder Parse(string str) {
            WiseOrder a = new WiseOrder();
            string[]sp = str.Split('!');
            a.medicine = MedicineRef.Parse(sp[0]);
            a.amount = int.Parse(sp[1]);
            a.pricePerUnit = int.Parse(sp[2]);
            a.bought = bool.Parse(sp[3]);
            a.sortOrder = int.Parse(sp[4]);
            return a;
        }
    }
}
