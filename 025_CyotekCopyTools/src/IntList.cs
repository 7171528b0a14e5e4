/// <summary>
/// Growable int list that starts with 16 slots and doubles when full (16, 32, 64…). Add returns the
/// new item's index, and ToArray copies only the Count items in use.
/// </summary>
internal class IntList {
    private int[] items;
    private int count;

    public int Count => count;

    public int this[int index] => items[index];

    public IntList() {
        items = new int[16];
    }

    public int Add(int value) {
        if (count == items.Length) {
            int[] larger = new int[count * 2];
            System.Array.Copy(items, 0, larger, 0, count);
            items = larger;
        }
        items[count] = value;
        return count++;
    }

    public int[] ToArray() {
        int[] result = new int[count];
        System.Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
