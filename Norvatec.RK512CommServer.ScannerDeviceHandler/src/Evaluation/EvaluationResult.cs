/*
 * Holds an immutable pair: whether an evaluation step handled a case and, if it did, which
 * configuration format it chose. NotHandled and Handled are the two shortcuts for building one.
 */
namespace Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation
{
    internal struct EvaluationResult
    {
        private readonly ConfigKind _resultConfigFormat;
        private readonly bool _wasHandled;

        internal EvaluationResult(bool wasHandled, ConfigKind resultConfigFormat)
            : this()
        {
            _wasHandled = wasHandled;
            _resultConfigFormat = resultConfigFormat;
        }

        /// <summary>
        /// Builds a new value on each access with the Unknown format. Callers therefore need to
        /// check WasHandled before they trust ResultConfigFormat.
        /// </summary>
        public static EvaluationResult NotHandled
        {
            get { return new EvaluationResult(false, ConfigKind.Unknown); }
        }

        public static EvaluationResult Handled(ConfigKind result)
        {
            return new EvaluationResult(true, result);
        }

        public ConfigKind ResultConfigFormat
        {
            get { return _resultConfigFormat; }
        }

        public bool WasHandled
        {
            get { return _wasHandled; }
        }

        public override string ToString()
        {
            return string.Format("WasHandled: {0}, ResultConfigFormat: {1}", _wasHandled,
                                 _resultConfigFormat);
        }
    }
}
