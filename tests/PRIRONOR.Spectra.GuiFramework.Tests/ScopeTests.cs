using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.Spectra.GuiFramework.Tests
{
    /// <summary>
    /// 016's scope history: navigating again to the context already shown must not put it twice
    /// into the history, so back still returns to the context before it.
    /// </summary>
    public sealed class ScopeTests
    {
        [Fact]
        public void BackAfterOpeningTheShownContextAgainReturnsToThePreviousContext()
        {
            var contexts = new List<string>();
            string activeAfterBack = null;
            BridgeRunner.Run(runner =>
            {
                var container = new IocContainer();
                var root = new NavigationRoot(new IocViewModelRepository(container));
                container.RegisterStaticInstance<INavigationRoot>(root);
                root.RegisterView<FirstView>("First", InstanceLifetime.PerApplication, "MainFrame");
                root.RegisterView<SecondView>("Second", InstanceLifetime.PerApplication, "MainFrame");
                root.RegisterContext<PageViewModel>("Main", "A", new List<string> { "First" });
                root.RegisterContext<PageViewModel>("Main", "B", new List<string> { "Second" });
                root.ContextNavigated += (sender, e) =>
                {
                    contexts.Add(e.ContextKey);
                    if (contexts.Count == 1 || contexts.Count == 2)
                    {
                        runner.Post(() => root.NavigateToContext("Main", "B"));
                    }
                    else if (contexts.Count == 3)
                    {
                        runner.Post(() => root.NavigateToPreviousContext("Main", null));
                    }
                    else
                    {
                        runner.Post(() =>
                        {
                            activeAfterBack = root.GetActiveContextKey("Main");
                            runner.Done();
                        });
                    }
                };
                root.NavigateToContext("Main", "A");
            });

            Assert.Equal(new[] { "A", "B", "B", "A" }, contexts);
            Assert.Equal("A", activeAfterBack);
        }
    }
}
