using System;
using System.Collections.Generic;
using System.Linq;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// One choice among named options, stored as its position 0 to Length-1 in the operand type
    /// (bool for two options: false, true).
    /// </summary>
    public class OptionsAttribute : CustomRangeAttribute, IOptionsAttribute
    {
        private readonly OptionDTO[] _options;

        public OptionsAttribute(Type operandType, params string[] options) : base(operandType, 0, options.Length - 1)
        {
            var opType = Type.GetTypeCode(operandType);
            _options = options.Select((o, i) => new OptionDTO(Services.Services.Converter.ByTypeCode(i, opType), o)).ToArray();
        }

        public IEnumerable<IValueDisplayable> Options => _options;

        public int MaxSelected => 1;

        /// <summary>
        /// The text of the option that value stands for.
        /// </summary>
        public string GetValue(object value)
        {
            return _options[Convert.ToInt32(value)].DisplayMember;
        }
    }
}
