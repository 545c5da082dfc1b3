/// <summary>
/// Flattens a 2D array into a 1D array and rebuilds it, storing cell (x, y) at index x + y * width.
/// A null source gives zero sizes and a null array. The rebuild needs the same width and height
/// that the flatten produced.
/// </summary>
public static class ArrayUtils {
    public static void Convert2DTo1D<T>(this T[,] array, out int nbXelements, out int nbYelements, out T[] elements) {
        nbXelements = 0;
        nbYelements = 0;
        elements = null;
        if (array != null) {
            nbXelements = array.GetLength(0);
            nbYelements = array.GetLength(1);
            elements = new T[nbXelements * nbYelements];
            for (int x = 0; x < nbXelements; x++) {
                for(int y = 0; y < nbYelements; y++) {
                    // Example: with a width of 3, cell (1, 2) goes to index 1 + 2 * 3 = 7.
                    elements[x + y * nbXelements] = array[x, y];
                }
            }
        }
    }

    public static T[,] Convert1DTo2D<T>(int nbXelements, int nbYelements, T[] elements) {
        T[,] array = new T[nbXelements, nbYelements];
        for (int x = 0; x < nbXelements; x++) {
            for (int y = 0; y < nbYelements; y++) {
                array[x, y] = elements[x + y * nbXelements];
            }
        }
        return array;
    }
}
