/*
 * Carries validation state for a ValidationColumnInfo and RandomDataStyles pair. The columns,
 * styles and hint are fixed at construction, while callers can update validity, the crosstab flag,
 * the problem and solution messages and a configuration path.
 */
using DravoTec.WinForms;

namespace DravoTec.WinForms.Internal
{
    public class ValidationInfo
    {
        /// <summary>
        /// Starts out valid, with the message and path strings empty rather than null.
        /// </summary>
        public ValidationInfo(ValidationColumnInfo validationColumnInfo, RandomDataStyles randomDataStyles, bool tryCrosstab, long hint)
        {
            _isValid = true;
            _hint = hint;
            _tryCrosstab = tryCrosstab;
            _errorMessage = _configPath = string.Empty;
            _errorMessageSolution = string.Empty;
            _validationStyles = randomDataStyles;
            _validationColumnInfo = validationColumnInfo;
        }

        /// <summary>
        /// Omitting the hint stores 0.
        /// </summary>
        public ValidationInfo(ValidationColumnInfo validationColumnInfo, RandomDataStyles randomDataStyles, bool tryCrosstab) : this(validationColumnInfo, randomDataStyles, tryCrosstab, 0)
        {
        }

        public ValidationColumnInfo Columns => _validationColumnInfo;

        public RandomDataStyles Styles => _validationStyles;

        /// <summary>
        /// Callers set this to false once a problem is found; the class does not tie it to the
        /// message fields.
        /// </summary>
        public bool IsStillValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        public bool TryCrosstab
        {
            get { return _tryCrosstab; }
            set { _tryCrosstab = value; }
        }

        public string ErrorMessageProblem
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public string ErrorMessageSolution
        {
            get { return _errorMessageSolution; }
            set { _errorMessageSolution = value; }
        }

        public string SeriesConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; }
        }

        public long Hint => _hint;

        bool _isValid;
        bool _tryCrosstab;
        string _configPath;
        string _errorMessage;
        string _errorMessageSolution;
        RandomDataStyles _validationStyles;
        ValidationColumnInfo _validationColumnInfo;
        long _hint;
    }
}
