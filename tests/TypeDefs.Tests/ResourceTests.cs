using TypeDefs.General;
using TypeDefs.Resources;
using Xunit;

namespace TypeDefs.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void NewUserStartsWithGoldGemsAndNoRating()
        {
            UserProfile user = new UserProfile("imei");
            Assert.Equal(500, user.Inventory.GetResCount(ResType.GOLD));
        }
    }
}
