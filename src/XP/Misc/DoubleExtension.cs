namespace XP.Misc {
    public static class DoubleExtension {
        /// <summary>
        /// Celsius to Fahrenheit, as Misc.C2F.
        /// </summary>
        public static double C2F(this double value) {
            return Misc.C2F(value);
        }
    }
}
