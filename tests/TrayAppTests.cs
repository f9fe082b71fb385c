using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZalteTia;

namespace Quavotra.Tests
{
    [Collection("database.db")]
    public class TrayAppTests
    {
        internal static void Call(QuavotraMain form, string method, params object[] args) =>
            typeof(QuavotraMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);

        [Fact]
        public void LanguageTabsMapToCheckSelectedLanguage()
        {
            using (var form = new QuavotraMain())
            {
                var tabs = form.Controls.OfType<TabControl>().First();
                form._HtAsSet = new HtAssProgramSettings { MainTabControlLang = tabs };
                foreach (TabPage page in tabs.TabPages)
                {
                    tabs.SelectedTab = page;
                    Call(form, "CheckSelectedLanguage", form._HtAsSet.MainTabControlLang.SelectedIndex);
                    Assert.Equal(page.Name, form._HtAsSet.selectedLangTabPage);
                }
                Assert.Equal(new[] { "Heb", "Eng", "Fr", "Rus", "Arb" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                Call(form, "CheckSelectedLanguage", 7);
                Assert.Equal("Heb", form._HtAsSet.selectedLangTabPage);
            }
        }
    }
}
