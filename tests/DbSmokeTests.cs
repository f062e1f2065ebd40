using UDI_API;
using Xunit;

namespace UDI.Tests
{
    public class DbSmokeTests
    {
        [Fact]
        public void SubmitAndCheck()
        {
            TestDb.Reset();
            Assert.True(MetaData.SubmitUDI("(01)04712345678903(21)S0001", "0001", 3));
            Assert.Equal("(01)04712345678903(21)S0002", MetaData.CheckExist("(01)04712345678903(21)S0002", "0002", 5));
        }
    }
}
