using System;
using System.Collections.Generic;
using System.IO;
using MivoZa;
using UDI_API;

namespace Example
{
    /// <summary>
    /// Uses the two libraries as a caller would: a product from a CSV, its approval, a run of
    /// serial codes, a print list, the GUDID template and one encrypted string.
    /// </summary>
    static class Program
    {
        static void PrintTree(PackageNode package, string indent)
        {
            Console.WriteLine(indent + package.DI + " " + package.NOTE + " x" + package.UnitsInPackage + " " + package.SolveUDI());
            // A null Children list prints the node as a leaf.
            foreach (PackageNode child in package.Children ?? new List<PackageNode>())
            {
                PrintTree(child, indent + "  ");
            }
        }

        static int Main(string[] args)
        {
            Setting.SetSqlIP("127.0.0.1");
            // The database port comes from UDI_TEST_DB_PORT, or 3306 when it is unset. A
            // non-numeric value makes int.Parse throw.
            Setting.SetSqlPort(int.Parse(Environment.GetEnvironmentVariable("UDI_TEST_DB_PORT") ?? "3306"));
            Setting.SetUsername("udi");
            Setting.SetUserPassword("udi");
            string dir = AppDomain.CurrentDomain.BaseDirectory;

            Console.WriteLine("Imported " + MetaData.ImportProdUDI(Path.Combine(dir, "products.csv"), out int nExist) + " packages, " + nExist + " known");
            // Index 0 throws if the product list is empty.
            ProductNode product = MetaData.GetProductList()[0];
            Console.WriteLine("Approved: " + MetaData.ApproveProduct(product.rootPackage));
            foreach (ProductNode node in MetaData.GetProductList())
            {
                Console.WriteLine(node.Name + " " + node.Model + " (" + node.UOUUDI + ")");
                PrintTree(node.rootPackage, "  ");
            }

            string first = "(01)04712345678900(17)271231(10)LOT1(21)SN0001";
            // Main returns 1 when submitting or template filling fails, and 0 only when every step
            // gets through.
            if (!MetaData.SubmitUDI(first, "0001", 5))
            {
                return 1;
            }
            Console.WriteLine("Issued " + MetaData.FormMultiUDI(first, "0001", 5));
            // SN0003 lies inside the run of five starting at SN0001 that was submitted above.
            Console.WriteLine("Already issued: " + MetaData.CheckExist("(01)04712345678900(17)271231(10)LOT1(21)SN0003", "0003", 1));

            string csv = Path.Combine(dir, "print.csv");
            MetaData.SaveCSVFile(new List<SubmitRecord> { new SubmitRecord { UDI = first, Variable = "0001", Count = 5 } }, csv);
            Console.WriteLine("Wrote " + csv);
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            if (!MetaData.FillExcelTemplate(outDir, UploadDB_E.ENUM_GUDID, out string result))
            {
                Console.WriteLine(result);
                return 1;
            }
            Console.WriteLine("Wrote " + result);

            // The text is not ASCII, and Encrypt and Decrypt both use UTF-8 for it, so it
            // round-trips.
            string secret = StringEncrypt.Encrypt("批號 LOT1");
            Console.WriteLine(secret + " -> " + StringEncrypt.Decrypt(secret));
            return 0;
        }
    }
}
