/*
 * Holds meter settings with defaults: SampleRate 1000, the Default language, SamplePoints at
 * int.MaxValue as a practical no-limit, and both Infinite and SkipRepeat on.
 */
namespace Work {
    public class DmmOptions {
        private int sampleRate = 1000;
        public int SampleRate {
            get { return sampleRate; }
            set {
                sampleRate = value;
            }
        }

        public string Language { get; set; } = "Default";

        public int SamplePoints { get; set; } = int.MaxValue;

        public bool Infinite { get; set; } = true;

        public bool SkipRepeat { get; set; } = true;
    }
}
