using NUnit.Framework;

namespace FFMS.Test
{
    //测试准备
    [TestFixture]
   public  class PlaceholderTest
    {
        //启动NUNIT
        [Test]
        public void demo()
        { 
        }
    }
}
