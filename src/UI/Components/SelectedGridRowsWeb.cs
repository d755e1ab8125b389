/*
 * Tracks at most one selected row. Every Add replaces the selection, and Remove and Clear both
 * reset it to -1 whatever index they receive.
 */
namespace BelreLio.UI.Components {
    internal class SelectedGridRowsWeb : ISelectedGridRows {
        internal int selectedRow=-1;

        public void Add(int rowIndex, int rowCount) {
            this.selectedRow=rowIndex;
        }

        public void Add(int rowIndex) {
            this.selectedRow=rowIndex;
        }

        public void Clear() {
            this.selectedRow=-1;
        }

        public int Count {
            // Any value of -1 or below means no selection. After Add(4), Count is 1 and RowIndex
            // returns 4 for any index or order.
            get { if(this.selectedRow<=-1)return 0;
                else return 1;
            }
        }

        public void Remove(int rowIndex) {
            this.selectedRow=-1;
        }

        public int RowIndex(int index) {
            return this.selectedRow;
        }

        public int RowIndex(int index, Grid.SelectedGridRows.OrderTypes orderType) {
            return this.selectedRow;
        }
    }
}
