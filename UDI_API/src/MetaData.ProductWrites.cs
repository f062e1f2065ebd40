using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// piList holds indexes into SupportPICode. Each gives the pair (code, format), the format
        /// being PIFormat after its "(code)": index 0 gives (10, "X..20").
        /// </summary>
        private static List<KeyValuePair<int, string>> _piListToDetailList(List<int> piList)
        {
            List<KeyValuePair<int, string>> detailList = new List<KeyValuePair<int, string>>();
            foreach (int idx in piList)
            {
                string sFormat = PIFormat[idx];
                detailList.Add(new KeyValuePair<int, string>(SupportPICode[idx], sFormat.Substring(sFormat.IndexOf(')') + 1)));
            }
            return detailList;
        }

        /// <summary>
        /// A new product starts in script mode, with its root package at depth 0. The product_list
        /// row and the product_detail row are written before the caches change.
        /// </summary>
        public static bool AddProduct(string product, string model, string DI, string uouDI, string packageRemark, int quantity, List<int> piList)
        {
            GetProductList();
            ProductNode node = new ProductNode();
            node.Name = product;
            node.Model = model;
            node.DI = DI;
            node.UOUUDI = string.IsNullOrEmpty(uouDI) ? ProductNode.LOCAL_SCRIPT_UOU : ProductNode.LOCAL_SCRIPT_WITH_UOU + uouDI;
            node.tag = _dateTimeToString(DateTime.Now) + " - " + Setting.GetUsername();

            PackageNode root = new PackageNode();
            root.Product = node;
            root.DI = DI;
            root.NOTE = packageRemark;
            root.QUANTITY = quantity;
            root.UnitsInPackage = quantity;
            root.detailList = _piListToDetailList(piList);
            root.Depth = 0;
            root.tag = node.tag;
            node.rootPackage = root;

            if (!_insertProductSQL(node.Name, node.Model, node.DI, node.UOUUDI, node.tag) || !_syncProductPackages(node))
            {
                return false;
            }
            _productList.Add(node);
            _packageMap[DI] = root;
            return true;
        }

        /// <summary>
        /// Adds a package one level out from parent, holding quantity of it. A package added to an
        /// approved product is in script mode until ApproveProduct(package) approves it.
        /// </summary>
        public static bool AddPackage(PackageNode parent, string DI, string packageRemark, int quantity, List<int> piList)
        {
            ProductNode product = parent.Product;
            PackageNode package = new PackageNode();
            package.Product = product;
            package.DI = DI;
            package.NOTE = packageRemark;
            package.QUANTITY = quantity;
            package.UnitsInPackage = quantity * parent.UnitsInPackage;
            package.detailList = _piListToDetailList(piList);
            package.Depth = parent.Depth + 1;
            package.tag = product.tag;
            if (!product.IsScript() && !product.IsPhaseout())
            {
                package.setScript(true);
            }
            if (parent.Children == null)
            {
                parent.Children = new List<PackageNode>();
            }
            parent.Children.Add(package);
            if (!_syncProductPackages(product))
            {
                parent.Children.Remove(package);
                return false;
            }
            _packageMap[DI] = package;
            return true;
        }

        private static void _hierPackageRows(PackageNode package, List<PackageNode> rows)
        {
            rows.Add(package);
            if (package.Children != null)
            {
                foreach (PackageNode child in package.Children)
                {
                    _hierPackageRows(child, rows);
                }
            }
        }

        /// <summary>
        /// Rewrites the product's product_detail rows from its package tree, each parent before its
        /// children, in the order _solveOneRoot rebuilds the tree from. Every row gets the
        /// product's tag.
        /// </summary>
        private static bool _syncProductPackages(ProductNode product)
        {
            if (!_executeSingleSqlCmd("DELETE FROM udidb.product_detail WHERE PRODUCT_PK_UNITPACKAGE = @pk",
                new MySqlParameter("@pk", product.DI)))
            {
                return false;
            }
            List<PackageNode> rows = new List<PackageNode>();
            _hierPackageRows(product.rootPackage, rows);
            foreach (PackageNode package in rows)
            {
                List<MySqlParameter> args = new List<MySqlParameter>();
                args.Add(new MySqlParameter("@p0", product.DI));
                args.Add(new MySqlParameter("@p1", package.DI));
                args.Add(new MySqlParameter("@p2", package.Depth));
                args.Add(new MySqlParameter("@p3", package.NOTE));
                args.Add(new MySqlParameter("@p4", package.QUANTITY));
                args.Add(new MySqlParameter("@p5", package.UnitsInPackage));
                args.Add(new MySqlParameter("@p6", package.UnitsInPerPackage));
                args.Add(new MySqlParameter("@p7", package.detailList.Count));
                for (int idx = 0; idx < 6; idx++)
                {
                    object detail = DBNull.Value;
                    if (idx < package.detailList.Count)
                    {
                        detail = "(" + package.detailList[idx].Key.ToString() + ")" + package.detailList[idx].Value;
                    }
                    args.Add(new MySqlParameter("@p" + (idx + 8).ToString(), detail));
                }
                args.Add(new MySqlParameter("@p14", product.tag));
                if (!_executeSingleSqlCmd(_InsertDetailSql
                    + "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)", args.ToArray()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts the product_list row. A product that already has product_detail rows gets them
        /// copied under "S" + DI with their own tag first, beside the product_list row the caller
        /// archived, and the live rows take the new tag.
        /// </summary>
        private static bool _insertProductSQL(string name, string model, string DI, string UOUUDI, string tag)
        {
            Func<MySqlParameter[]> args = () => new MySqlParameter[] {
                new MySqlParameter("@pk", DI), new MySqlParameter("@spk", "S" + DI), new MySqlParameter("@uou", UOUUDI),
                new MySqlParameter("@name", name), new MySqlParameter("@model", model), new MySqlParameter("@tag", tag) };
            if (!_executeSingleSqlCmd("INSERT INTO udidb.product_detail SELECT @spk, UDI, depth, NOTE, QUANTITY, UnitsInPackage, UnitsInPerPackage, numDetail, "
                + "Detail1, Detail2, Detail3, Detail4, Detail5, Detail6, tag FROM udidb.product_detail WHERE PRODUCT_PK_UNITPACKAGE = @pk", args())
                || !_executeSingleSqlCmd("UPDATE udidb.product_detail SET tag = @tag WHERE PRODUCT_PK_UNITPACKAGE = @pk", args()))
            {
                return false;
            }
            return _executeSingleSqlCmd("INSERT INTO udidb.product_list (PRODUCT_PK_UNITPACKAGE, UOUUDI, PRODUCT_COMMON_NAME, MODEL_NAME, tag) "
                + "VALUES (@pk, @uou, @name, @model, @tag)", args());
        }
    }
}
