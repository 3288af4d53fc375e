/*
 * Adapts a parameterless action or an async task factory to the base RelayCommand's object-taking
 * delegate, ignoring the command parameter, while the third constructor passes an object-taking
 * action straight through.
 */
using System;
using System.Threading.Tasks;
using LanbeFen.GatingParamCtrls.ViewModel;

namespace LanbeFen.NovelCTParamCtrls.Command
{
    public class RelayCommandExc : RelayCommand
    {
        private readonly Action excute;
        private readonly Func<Task> excuteTask;
        public RelayCommandExc(Action excute)
            : base(obj => { excute(); })
        {
            this.excute = excute;
        }
        public RelayCommandExc(Func<Task> excute)
            : base(async obj => { await excute(); })
        {
            this.excuteTask = excute;
        }

        public RelayCommandExc(Action<object> excute)
            : base(excute)
        {

        }
    }
}
