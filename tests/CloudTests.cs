using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using UDI_API;
using Xunit;

namespace UDI.Tests
{
    /// <summary>
    /// The cloud account jobs against the test MariaDB and the cloud server stand-in, started on a
    /// free loopback port from its shipped cloud.json for each test.
    /// </summary>
    public class CloudTests : IDisposable
    {
        // The stand-in's admin password holds the characters that a form body reserves.
        private const string Password = "Demo&Admin+1=100%";
        private const string Login = "account=udiDemo&rolecode=ADMIN&password=Demo%26Admin%2B1%3D100%25";
        private readonly CloudServer.Server _server = new CloudServer.Server();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "udi-cloud-" + Guid.NewGuid().ToString("N"));

        public CloudTests()
        {
            TestDb.Reset();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server.Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud.json"));
            MetaData.TrialServerUrl = _server.Url;
            MetaData.ReleaseServerUrl = _server.Url;
            Setting.SetCompany("udiDemo");
            Setting.SetCompanyPassword(Password);
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(_dir, true);
        }

        private string Post(string call, string body = Login)
        {
            using (WebClient client = new WebClient())
            {
                return client.UploadString(_server.Url + call, body);
            }
        }

        [Fact]
        public void UploadCompanyDataSendsLocalProductsAsDrafts()
        {
            string csv = Path.Combine(_dir, "products.csv");
            File.WriteAllLines(csv, new[]
            {
                "Product,Model,DI,UoU_DI,ParentDI,Package,Quantity,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6",
                "Gauze & pad +10%,G-1,(01)04712345678948,(01)04712345678917,,Each,1,10,17,,,,",
            });
            Assert.Equal(1, MetaData.ImportProdUDI(csv, out int nExist));

            Assert.True(MetaData.UploadCompanyData());
            JArray served = (JArray)JObject.Parse(Post("api/productlist"))["description"];
            JObject product = (JObject)Assert.Single(served);
            Assert.Equal("(01)04712345678948", (string)product["PRODUCT_PK_UNITPACKAGE"]);
            Assert.Equal("S_(01)04712345678917", (string)product["UOUUDI"]);
            Assert.Equal("Gauze & pad +10%", (string)product["PRODUCT_COMMON_NAME"]);
            Assert.Equal("G-1", (string)product["MODEL_NAME"]);
            Assert.Equal("Draft", (string)product["APPROVEDSTATUS"]);

            // A wrong password is refused and the list on the server stays as it was.
            Setting.SetCompanyPassword("wrong");
            Assert.False(MetaData.UploadCompanyData());
            Setting.SetCompanyPassword(Password);
            Assert.Equal(served.ToString(), JObject.Parse(Post("api/productlist"))["description"].ToString());

            // With no server answering, the upload fails instead of throwing.
            _server.Stop();
            Assert.False(MetaData.UploadCompanyData());
        }

        [Fact]
        public void CheckCompanyDataChangedComparesStoredHashes()
        {
            Setting.SetUserHashCode(-1);
            Setting.SetProductHashCode(-1);
            Setting.SetDetailHashCode(-1);
            Assert.False(MetaData.CheckCompanyDataChanged());

            Setting.SetUserHashCode(Post("api/user_account").GetHashCode());
            Setting.SetProductHashCode(Post("api/productlist").GetHashCode());
            Setting.SetDetailHashCode(0);
            Assert.False(MetaData.CheckCompanyDataChanged());

            // Another answer to the account call (here the refusal of a wrong password) counts as
            // a change.
            Setting.SetCompanyPassword("wrong");
            Assert.True(MetaData.CheckCompanyDataChanged());
            Setting.SetCompanyPassword(Password);
            Assert.False(MetaData.CheckCompanyDataChanged());

            // The empty local catalogue replaces the three products on the server.
            Assert.True(MetaData.UploadCompanyData());
            Assert.True(MetaData.CheckCompanyDataChanged());
        }

        /// <summary>
        /// The cells of a workbook the Excel stand-in saved, keyed "sheet,row,column".
        /// </summary>
        private static Dictionary<string, string> ReadCells(string file)
        {
            return File.ReadAllLines(file).Select(l => l.Split(new[] { '\t' }, 4))
                .ToDictionary(c => c[0] + "," + c[1] + "," + c[2], c => c[3]);
        }

        /// <summary>
        /// Checks pairs of column and value in one row; null means the cell was not written.
        /// </summary>
        private static void AssertRow(Dictionary<string, string> cells, int sheet, int row, params object[] colValues)
        {
            for (int i = 0; i < colValues.Length; i += 2)
            {
                string key = sheet + "," + row + "," + colValues[i];
                Assert.Equal(key + "=" + colValues[i + 1], key + "=" + (cells.TryGetValue(key, out string v) ? v : null));
            }
        }

        private Dictionary<string, string> Fill(UploadDB_E db)
        {
            Assert.True(MetaData.FillExcelTemplate(_dir, db, out string result), result);
            Dictionary<string, string> cells = ReadCells(result);
            // The Draft product (04712345678924) is left out.
            Assert.DoesNotContain(cells.Values, v => v.Contains("04712345678924"));
            return cells;
        }

        [Fact]
        public void FillExcelTemplateInCloudModeWritesApprovedProducts()
        {
            TestDb.Execute("INSERT INTO product_list (PRODUCT_PK_UNITPACKAGE, UOUUDI, PRODUCT_COMMON_NAME, MODEL_NAME, tag) VALUES (@di, @uou, 'Bone screw', 'BS-1', '')",
                new MySqlParameter("@di", "(01)04712345678900"), new MySqlParameter("@uou", "(01)04712345678917"));
            Assert.False(MetaData.IsLocalMode());

            // GUDID: the product row, then its packaging levels depth first, then the next product.
            Dictionary<string, string> c = Fill(UploadDB_E.ENUM_GUDID);
            AssertRow(c, 1, 4, 1, "GS1", 2, "'04712345678900", 3, "1", 4, "(01)04712345678917", 8, "Acme", 9, "V2BS-1",
                11, "Titanium bone screw", 18, "'04712345678900", 19, "1", 21, "Each", 39, "Y", 40, "N", 41, "N", 42, "Y");
            AssertRow(c, 1, 5, 2, "'04712345678900", 18, "'14712345678907", 19, "10", 20, "'04712345678900", 21, "Box", 39, "Y", 40, "N", 41, "N", 42, "Y");
            AssertRow(c, 1, 6, 18, "'24712345678904", 19, "50", 20, "'14712345678907", 21, "Case", 39, "N", 41, "Y", 42, "N");
            AssertRow(c, 1, 7, 2, "'04712345678931", 4, "", 11, "", 18, "'04712345678931", 39, "N", 40, "Y", 41, "Y", 42, "N");
            AssertRow(c, 1, 8, 1, null);

            // TUDID: products on the first sheet; on the second, each product's own package, then its levels.
            c = Fill(UploadDB_E.ENUM_TUDID);
            AssertRow(c, 1, 4, 5, "GS1", 6, "'04712345678900", 7, "1", 8, "'04712345678917", 9, "BS-1", 10, "Titanium bone screw",
                22, "Y", 23, "N", 24, "N", 25, "Y");
            AssertRow(c, 1, 5, 6, "'04712345678931", 8, "", 9, "CT-3", 22, "N", 23, "Y", 24, "Y", 25, "N");
            AssertRow(c, 1, 6, 5, null);
            AssertRow(c, 2, 4, 1, "'04712345678900", 2, "'04712345678900", 3, "1", 4, "", 5, "Each");
            AssertRow(c, 2, 5, 1, "'04712345678900", 2, "'14712345678907", 3, "10", 4, "'04712345678900", 5, "Box");
            AssertRow(c, 2, 6, 1, "'04712345678900", 2, "'24712345678904", 3, "50", 4, "'14712345678907", 5, "Case");
            AssertRow(c, 2, 7, 1, "'04712345678931", 2, "'04712345678931", 4, "", 5, "Each");
            AssertRow(c, 2, 8, 1, null);

            // NMPA: from row 2, packaging rows carry the quantity of the level below.
            c = Fill(UploadDB_E.ENUM_NMPA);
            AssertRow(c, 1, 2, 1, "新增", 2, "'04712345678900", 3, "GS1", 5, "1", 6, "'04712345678917", 13, "Bone screw",
                14, "Acme", 15, "BS-1", 17, "Titanium bone screw", 18, "REF-100", 34, "是", 35, "否", 36, "否", 37, "是");
            AssertRow(c, 1, 3, 2, "'04712345678931", 6, "", 13, "Catheter", 18, "REF-300", 34, "否", 35, "是", 36, "是", 37, "否");
            AssertRow(c, 1, 4, 1, null);
            AssertRow(c, 2, 2, 1, "'04712345678900", 2, "'04712345678900", 3, "", 4, "1", 5, "Each");
            AssertRow(c, 2, 3, 1, "'04712345678900", 2, "'14712345678907", 3, "'04712345678900", 4, "10", 5, "Box");
            AssertRow(c, 2, 4, 1, "'04712345678900", 2, "'24712345678904", 3, "'14712345678907", 4, "5", 5, "Case");
            AssertRow(c, 2, 5, 1, "'04712345678931", 2, "'04712345678931", 3, "", 5, "Each");
            AssertRow(c, 2, 6, 1, null);

            // A wrong company password fails each filler with the server's message.
            Setting.SetCompanyPassword("wrong");
            foreach (UploadDB_E db in new[] { UploadDB_E.ENUM_GUDID, UploadDB_E.ENUM_TUDID, UploadDB_E.ENUM_NMPA })
            {
                Assert.False(MetaData.FillExcelTemplate(_dir, db, out string result));
                Assert.Contains("401 Wrong account, rolecode or password", result);
            }
        }
    }
}
