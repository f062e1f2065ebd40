/*
 * Maps JSON server replies and holds the in-memory records built from them, using Newtonsoft.Json.
 * The reply wrappers pair a status string with a description payload: an account list, a product
 * list, or one product's detail tree, in which RootNode and ChildNode nest through their children
 * lists. PackageNode keeps a package tree whose integer-keyed detail list is scanned for
 * particular keys. SubmitRecord and StockRecord work out an index and item counts from their own
 * fields. In StockRecord, DateTime.MinValue stands for a stock time that was never set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace UDI_Station
{
    public class ERPRec
    {
        public string OrderNum { get; set; }
        public DateTime Time { get; set; }
        public string UDI { get; set; }
        public string Variable { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// With [JsonObject] and [JsonProperty] and no names given, each JSON key must match the
    /// property name exactly, so these lowercase property names are the wire format and renaming
    /// one breaks deserialization.
    /// </summary>
    [JsonObject]
    class AccountJson
    {
        [JsonProperty]
        public string status { get; set; }
        [JsonProperty]
        public List<Account> description { get; set; }
    }

    public class Account
    {
        [JsonProperty]
        public string id { get; set; }
        [JsonProperty]
        public string account { get; set; }
        [JsonProperty]
        public string rolecode { get; set; }
        [JsonProperty]
        public string password { get; set; }
        [JsonProperty]
        public string person { get; set; }
        [JsonProperty]
        public string title { get; set; }
        [JsonProperty]
        public string email { get; set; }
        [JsonProperty]
        public string email_verified_at { get; set; }
        [JsonProperty]
        public string phone { get; set; }
        [JsonProperty]
        public string authority { get; set; }
        [JsonProperty]
        public string available { get; set; }
        [JsonProperty]
        public string session_id { get; set; }
        [JsonProperty]
        public string created_at { get; set; }
        [JsonProperty]
        public string updated_at { get; set; }
    }

    /// <summary>
    /// Has the same status and description shape as AccountJson, except that description holds
    /// Product entries.
    /// </summary>
    [JsonObject]
    class ProductListJson
    {
        [JsonProperty]
        public string status { get; set; }
        [JsonProperty]
        public List<Product> description { get; set; }
    }

    public class Product
    {
        [JsonProperty]
        public string PRODUCT_PK_UNITPACKAGE { get; set; }
        [JsonProperty]
        public string UOUUDI { get; set; }
        [JsonProperty]
        public string account { get; set; }
        [JsonProperty]
        public string PRODUCT_COMMON_NAME { get; set; }
        [JsonProperty]
        public string BRAND_NAME { get; set; }
        [JsonProperty]
        public string MODEL_NAME { get; set; }
        [JsonProperty]
        public string VERSION { get; set; }
        [JsonProperty]
        public string PRODUCT_NUMBER { get; set; }
        [JsonProperty]
        public string APPROVEDSTATUS { get; set; }
        [JsonProperty]
        public string APPROVEDBY { get; set; }
        [JsonProperty]
        public string created_at { get; set; }
        [JsonProperty]
        public string updated_at { get; set; }
    }

    /// <summary>
    /// Unlike the list wrappers, description here is a single RootNode object rather than an array.
    /// </summary>
    [JsonObject]
    class ProductDetailJson
    {
        [JsonProperty]
        public string status { get; set; }
        [JsonProperty]
        public RootNode description { get; set; }
    }

    public class AICode
    {
        [JsonProperty]
        public string format { get; set; }
        [JsonProperty]
        public string aicode { get; set; }
        [JsonProperty]
        public string recommend { get; set; }
        [JsonProperty]
        public string notuse { get; set; }
        [JsonProperty]
        public string descript { get; set; }
        [JsonProperty]
        public string required { get; set; }
    }
    /// <summary>
    /// The properties typed object take whatever JSON value arrives, so code reading them has to
    /// check the runtime type. QUANTITY is a string here but an int in ChildNode.
    /// </summary>
    public class RootNode
    {
        [JsonProperty]
        public string NOTE { get; set; }
        [JsonProperty]
        public List<AICode> select_details_ex { get; set; }
        [JsonProperty]
        public object REMARK { get; set; }
        [JsonProperty]
        public bool edit_power_UDI { get; set; }
        [JsonProperty]
        public string MODEL_NAME { get; set; }
        [JsonProperty]
        public string COUNTRYOFSALE { get; set; }
        [JsonProperty]
        public string COUNTRYCODE { get; set; }
        [JsonProperty]
        public bool edit_power_UDIB { get; set; }
        [JsonProperty]
        public bool edit_power_UDI_OPTION { get; set; }
        [JsonProperty]
        public string C_ACCOUNT { get; set; }
        [JsonProperty]
        public bool active { get; set; }
        [JsonProperty]
        public string EXPIRATION_DATE_SEL { get; set; }
        [JsonProperty]
        public object UOU_DI_LIST { get; set; }
        [JsonProperty]
        public string UDIE { get; set; }
        [JsonProperty]
        public string UDIB { get; set; }
        [JsonProperty]
        public string QUANTITY { get; set; }
        [JsonProperty]
        public string PREFIX { get; set; }
        [JsonProperty]
        public string BRAND_NAME { get; set; }
        [JsonProperty]
        public string PRODUCT_COMMON_NAME { get; set; }
        [JsonProperty]
        public object DEVICE_DESCRIPTION { get; set; }
        [JsonProperty]
        public string show_red_option { get; set; }
        [JsonProperty]
        public string LOT_BATCH_NUMBER_SEL { get; set; }
        /// <summary>
        /// Each child can hold its own children, so the tree can have any depth and has to be
        /// walked recursively.
        /// </summary>
        [JsonProperty]
        public List<ChildNode> children { get; set; }
        [JsonProperty]
        public bool edit_power_QUANTITY { get; set; }
        [JsonProperty]
        public string MANUFACTURING_DATE_SEL { get; set; }
        [JsonProperty]
        public string PRODUCT_REF_NUMBER { get; set; }
        [JsonProperty]
        public object VERSION { get; set; }
        [JsonProperty]
        public bool edit_power_NOTE { get; set; }
        [JsonProperty]
        public string SERIAL_NUMBER_SEL { get; set; }
        [JsonProperty]
        public string UDI { get; set; }
        [JsonProperty]
        public string UnitsInPackage { get; set; }
        [JsonProperty]
        public int UnitsInPerPackage { get; set; }
    }

    /// <summary>
    /// Carries a subset of the RootNode fields and refers to itself through children.
    /// </summary>
    public class ChildNode
    {
        [JsonProperty]
        public bool edit_power_NOTE { get; set; }
        [JsonProperty]
        public int QUANTITY { get; set; }
        [JsonProperty]
        public bool active { get; set; }
        [JsonProperty]
        public bool edit_power_UDI_OPTION { get; set; }
        [JsonProperty]
        public string UDIE { get; set; }
        [JsonProperty]
        public int UnitsInPerPackage { get; set; }
        [JsonProperty]
        public List<AICode> select_details_ex { get; set; }
        [JsonProperty]
        public bool edit_power_QUANTITY { get; set; }
        [JsonProperty]
        public List<ChildNode> children { get; set; }
        [JsonProperty]
        public string NOTE { get; set; }
        [JsonProperty]
        public bool edit_power_UDI { get; set; }
        [JsonProperty]
        public string UDI { get; set; }
        [JsonProperty]
        public string UnitsInPackage { get; set; }
        [JsonProperty]
        public bool edit_power_UDIB { get; set; }
    }

    public class ProductNode
    {
        public string Name;
        public string Model;
        public string DI;
        public string UOUUDI;
    }

    /// <summary>
    /// Holds the package tree in memory, with a ProductNode at each level and nested packages under
    /// Children.
    /// </summary>
    public class PackageNode
    {
        public ProductNode Product;
        public string DI;
        public string NOTE;
        public int QUANTITY;
        public int UnitsInPackage;
        public int UnitsInPerPackage;
        // Key: AICode
        public List<KeyValuePair<int, string>> detailList;
        public List<PackageNode> Children;

        /// <summary>
        /// Returns true at the first entry whose key is 10 and false for an empty list. A null
        /// detailList throws, because foreach dereferences it.
        /// </summary>
        public bool WithLot()
        {
            foreach (KeyValuePair<int, string> entry in detailList)
            {
                if (entry.Key == 10) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Uses the same linear scan as WithLot but looks for key 21.
        /// </summary>
        public bool WithSerial()
        {
            foreach (KeyValuePair<int, string> entry in detailList)
            {
                if (entry.Key == 21) { return true; }
            }
            return false;
        }

    }

    public class SubmitRecord
    {
        public string UDI;
        public string Variable;
        public int Count;
        public int LotIdx;
        public DateTime Date;
        public string User;
        public bool Pass;

        /// <summary>
        /// Gets the position of this UDI within a run by comparing its trailing digits with the
        /// numeric start value in Variable. For example, with Count 5, Variable "0003" and a UDI
        /// ending in "0007", the last four characters parse as 7, so the result is 7 - 3 + 1 = 5.
        /// </summary>
        public int GetIndex()
        {
            // A single item or an empty Variable has no run, so the method returns 0 before doing
            // any parsing.
            if(Count <= 1 || string.IsNullOrEmpty(Variable)) { return 0; }
            int start = -1;
            if (int.TryParse(Variable, out start))
            {
                // Takes exactly as many trailing UDI characters as Variable has, so leading zeros
                // line up. Substring throws if Variable is longer than UDI.
                string subStr = UDI.Substring(UDI.Length - Variable.Length);
                int udiEnd = -1;
                if (int.TryParse(subStr, out udiEnd))
                {
                    return udiEnd - start + 1;
                }
            }
            // Returns 0 whenever Variable or the UDI tail is not an integer.
            return 0;
        }
    }


    public class StockRecord
    {
        public string UDI;
        public uint Count;
        public DateTime StockIn;
        public DateTime StockOut;
        public string User;

        /// <summary>
        /// Gives the record's net effect on stock. It is positive while StockOut is unset and
        /// negative once the item has left. A Count of 0 counts as one item, so Count 0 gives 1 or
        /// 0, and Count 3 gives 3 or -3.
        /// </summary>
        public int SolveCount()
        {
            if (Count == 0)
            {
                // A single item that has been stocked out adds nothing, rather than subtracting
                // one.
                return StockOut == DateTime.MinValue ? 1 : 0;
            }
            else
            {
                return StockOut == DateTime.MinValue ? (int)Count : -(int)Count;
            }
        }

        public uint SolveInCount()
        {
            // A zero Count returns 1 even when StockIn is still MinValue. Only a positive Count
            // depends on StockIn being set.
            if (Count == 0) { return 1; }
            return StockIn != DateTime.MinValue ? Count : 0u;
        }

        /// <summary>
        /// Returns 0 until StockOut is set. After that, Count 0 counts as one item and any other
        /// Count is returned unchanged.
        /// </summary>
        public uint SolveOutCount()
        {
            if (StockOut == DateTime.MinValue) { return 0; }
            return Count == 0 ? 1u : Count;
        }
    }
}
