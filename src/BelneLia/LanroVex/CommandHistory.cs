using SysIO = System.IO;
using SysText = System.Text;
using System.ComponentModel;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// List of data entry command history. This allows navigation backwards through history(i.e. UP key/<see cref="Up"/>) and back towards the latest history (i.e. DOWN key/<see cref="Down"/>)
    /// If algorithms are added to the class which alter current history position then you must explicitly set <see cref="Current"/> eg:-
    /// -----------------------------------------------------------------------
    /// We have the following command history
    /// --------------
    /// 1: Time Elapsed 
    /// 2: Profile$ TIME
    /// 3: 10 [S]
    /// Calling <see cref="Up"/> returns "3: 10 [S]"
    /// Calling <see cref="Up"/> again returns "2: Profile$ TIME"
    /// Calling <see cref="Down"/> returns "3: 10 [S]"
    /// Adding a new item to the history eg:- "4:Blocks.CLRRESTIME.Results.CLRRESTIME"
    /// Calling <see cref="Up"/> returns "4:Blocks.CLRRESTIME.Results.CLRRESTIME"
    /// </summary>
    public class CommandHistory : BindingList<string>
    {
        /// <summary>
        /// Current Command History position
        /// </summary>
        private int _current;

        /// <summary>
        /// Protected by design
        /// </summary>
        protected int Current
        {
            get
            {
                return this._current;
            }

            set
            {
                // Clamping means Up at the oldest entry keeps returning that entry, and Down past
                // the newest returns an empty string instead of throwing.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > this.Count)
                {
                    value = this.Count;
                }

                this._current = value;
            }
        }

        /// <summary>
        /// Get the data entry history item for <see cref="Current"/>
        /// </summary>
        private string GetNext()
        {
            // The upper bound excludes Count, the resting position after any list change, so the
            // indexer is never hit out of range.
            if (this.Current >= 0 && this.Current < this.Count)
            {
                return this[this.Current];
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the previous data entry command history.
        /// </summary>
        public string Up()
        {
            // Decrement before reading. After a change, Current is Count, so the first Up returns
            // the newest item (Count - 1).
            this.Current--;
            return this.GetNext();
        }

        /// <summary>
        /// Get the next data entry command history.
        /// </summary>
        public string Down()
        {
            this.Current++;
            return this.GetNext();
        }

        /// <summary>
        /// React to changes in <see cref="BindingList{T}"/>
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Any add, remove or edit resets the position, so navigation always restarts from the
            // newest entry.
            base.OnListChanged(e);

            // Reset the current position to the end of the list
            this.Current = this.Count;
        }
    }
}
