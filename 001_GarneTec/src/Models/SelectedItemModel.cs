namespace GarneTec.Models {
    /// <summary>
    /// Wraps an item shown in a container with its display name and its position in the list.
    /// </summary>
    public class SelectedItemModel {
        public SelectedItemModel(object item, string name, bool isSelected, int number) {
            Item = item;
            Name = name;
            IsSelected = isSelected;
            Number = number;
        }

        public object Item { get; }
        public string Name { get; }
        public bool IsSelected { get; }
        public int Number { get; }
    }
}
