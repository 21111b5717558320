namespace sellavan.Client.Helpers {
    public static class NumericHelper {
        /// <summary>
        /// True when int.Parse accepts the value.
        /// </summary>
        public static bool IsNumeric(string? value) => int.TryParse(value, out _);
    }
}
