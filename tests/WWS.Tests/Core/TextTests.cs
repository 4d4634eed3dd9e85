using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core.Text;
using Xunit;

namespace WWS.Tests.Core
{
    public class TextTests
    {
        [Fact]
        public void AdvancedStringComparerSortsByLeadingNumberThenText()
        {
            var list = new List<string> { "10a", "b", "2a", "a", "2" };
            list.Sort(AdvancedStringComparer.Instance);
            // Text without a leading number sorts first; "2" before "10a" shows numeric rather
            // than ordinal order.
            Assert.Equal(new[] { "a", "b", "2", "2a", "10a" }, list);
        }
    }
}
