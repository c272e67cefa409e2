/*
 * Keeps an ordered set of buttons and splits it into a visible list and an overflow list,
 * rebuilding both after every Add or Remove. Buttons that cannot overflow are always visible,
 * overflowable ones fill the remaining slots, and the overflow button appears only when some of
 * them do not fit. Both lists are ObservableCollections that are cleared and refilled in place, so
 * their change notifications follow each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelvaRa.Library.Wpf.Controls {
    public class OverflowButtonList {
        /// <summary>
        /// Index holds the insertion position, which is used to restore the original order after
        /// buttons are split into groups.
        /// </summary>
        private class ButtonInfo{
            public ButtonInfo(int index, IButtonContext button, bool canOverflow){
                Index = index;
                CanOverflow = canOverflow;
                Button = button;
            }

            public int Index { get; set; }
            public bool CanOverflow { get; }
            public IButtonContext Button { get; }
        }
        private List<ButtonInfo> _allButtons;
        private ObservableCollection<IButtonContext> _visibleButtons;
        private ObservableCollection<IButtonContext> _overflow;
        private ButtonInfo _overflowButtonInfo;

        public OverflowButtonList(IButtonContext overflowButton, int maxVisibleButtons){
            if(overflowButton == null) {
                throw new ArgumentNullException(nameof(overflowButton));
            }

            OverflowButton = overflowButton;
            // An Index of int.MaxValue makes the overflow button sort after every real button in
            // the visible list.
            _overflowButtonInfo = new ButtonInfo(int.MaxValue, overflowButton, false);

            if (maxVisibleButtons < 1) {
                throw new ArgumentException("Value must be at least 1.", nameof(maxVisibleButtons));
            }
            MaxVisibleButtons = maxVisibleButtons;

            _allButtons = new List<ButtonInfo>();
            _visibleButtons = new ObservableCollection<IButtonContext>();
            _overflow = new ObservableCollection<IButtonContext>();
        }

        public IButtonContext OverflowButton { get; }
        public int MaxVisibleButtons { get; }
        public IEnumerable<IButtonContext> VisibleButtons { get { return _visibleButtons; } }
        public IEnumerable<IButtonContext> OverflowButtons { get { return _overflow; } }

        #region Public methods

        public void Add(IButtonContext button, bool canMoveToOverflow = false){
            // Indices are kept contiguous by Remove, so Count gives the new button the last
            // position.
            _allButtons.Add(new ButtonInfo(_allButtons.Count, button, canMoveToOverflow));

            RefreshLists();
        }

        public void Remove(IButtonContext button){
            // Only the first matching entry is removed, and the remaining indices are renumbered
            // from 0 so that later Adds stay ordered.
            var toRemove = _allButtons.FirstOrDefault(p => p.Button == button);
            _allButtons.Remove(toRemove);
            for (int i = 0; i < _allButtons.Count; i++) {
                _allButtons[i].Index = i;
            }

            RefreshLists();
        }

        /// <summary>
        /// Empties all three lists directly, without calling RefreshLists.
        /// </summary>
        public void Clear(){
            _allButtons.Clear();
            _visibleButtons.Clear();
            _overflow.Clear();
        }


        #endregion

        #region Private methods

        private void RefreshLists(){
            var altgid = new List<ButtonInfo>();
            var overflowgid = new List<ButtonInfo>();

            foreach (var item in _allButtons) {
                if (item.CanOverflow) {
                    overflowgid.Add(item);
                } else {
                    altgid.Add(item);
                }
            }

            var tempVisible = new List<ButtonInfo>();
            var tempOverflow = new List<ButtonInfo>();
            foreach (var item in altgid) {
                tempVisible.Add(item);
            }

            int overflowButtonIndex = 0;
            // Overflowable buttons take whatever slots the fixed buttons leave, in insertion
            // order; fixed buttons alone may already exceed MaxVisibleButtons.
            while (tempVisible.Count < MaxVisibleButtons && overflowButtonIndex < overflowgid.Count) {
                tempVisible.Add(overflowgid[overflowButtonIndex++]);
            }

            // With Max 3 and buttons A(fixed), B, C and D, the visible list holds A, B and C. C is
            // then swapped out for the overflow button, which gives visible A, B, overflow and
            // overflow list C, D.
            if (overflowButtonIndex < overflowgid.Count) {
                if (overflowButtonIndex > 0) {
                    tempVisible.RemoveAt(tempVisible.Count - 1);
                }
                tempVisible.Add(_overflowButtonInfo);

                if (overflowButtonIndex > 0) {
                    tempOverflow.Add(overflowgid[overflowButtonIndex - 1]);
                }

                while (overflowButtonIndex < overflowgid.Count) {
                    tempOverflow.Add(overflowgid[overflowButtonIndex++]);
                }
            }

            _visibleButtons.Clear();
            // Sorting by Index interleaves fixed and overflowable buttons back into insertion
            // order.
            foreach (var item in tempVisible.OrderBy(p => p.Index)) {
                _visibleButtons.Add(item.Button);
            }

            _overflow.Clear();
            foreach (var item in tempOverflow.OrderBy(p => p.Index)) {
                _overflow.Add(item.Button);
            }
        }
        #endregion
    }
}
