using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("DranoNo.Tests.MainFormFirst", "DranoNo.Tests")]

namespace DranoNo.Tests
{
    /// <summary>
    /// Runs the tests that drive the main window first: Mono's Windows Forms keep the program's timers and
    /// dialogs working only when its UI thread is the first to use them.
    /// </summary>
    public sealed class MainFormFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName.Contains(nameof(MainFormTests)) || c.DisplayName.Contains(nameof(ModelViewTests)) || c.DisplayName.Contains(nameof(ExtensionTests)) || c.DisplayName.Contains(nameof(DocViewTests)) ? 0 : 1);
        }
    }
}
