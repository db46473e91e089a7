/*
 * A command that makes a shared column list group by a single column. Execute empties the
 * collection it was given and adds its own group name, so anything watching that collection sees
 * it reset and then see the one column. CanExecute always returns true.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELDAVIK.WPF.Core.Common {
    public class GroupByCommand : ICommand {
        private ObservableCollection<string> groupingColumns;

        private string groupName;

        /// <summary>
        /// The collection is held by reference, so Execute changes the caller's list.
        /// </summary>
        public GroupByCommand(ObservableCollection<string> groupingColumns, string groupName) {
            this.groupingColumns = groupingColumns;
            this.groupName = groupName;
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public event System.EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() {
            var handler = CanExecuteChanged;
            if (handler != null) {
                handler(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Collection observers get two notifications: one for the clear and one for the add.
        /// </summary>
        public void Execute(object parameter) {
            groupingColumns.Clear();
            groupingColumns.Add(groupName);
        }
    }
}
