/*
 * Checks two view-model helpers: GetEnumDesc, which gives an enum member's Description text or
 * else its name, and RelayCommand, which passes its parameter to its action.
 */
using System.ComponentModel;
using LanbeFen.GatingParamCtrls.ViewModel;
using Xunit;

namespace LanbeFen.Tests
{
    public class GatingViewModelTests
    {
        /// <summary>
        /// Eight carries a Description and Sixteen has none, so both cases of GetEnumDesc are
        /// covered.
        /// </summary>
        private enum Frames
        {
            [Description("8帧")]
            Eight,
            Sixteen
        }

        [Fact]
        public void GetEnumDescGivesTheDescriptionElseTheName()
        {
            Assert.Equal("8帧", NovelGatingViewModule.GetEnumDesc(Frames.Eight));
            Assert.Equal("Sixteen", NovelGatingViewModule.GetEnumDesc(Frames.Sixteen));
        }

        [Fact]
        public void RelayCommandRunsItsActionAndAsksItsPredicate()
        {
            object received = null;
            // Built with no predicate, so CanExecute is expected to be true.
            RelayCommand always = new RelayCommand(p => received = p);
            RelayCommand never = new RelayCommand(p => { }, p => false);

            always.Execute("run");

            Assert.Equal("run", received);
            Assert.True(always.CanExecute(null));
            Assert.False(never.CanExecute(null));
        }
    }
}
