/*
 * Exposes an enum's members as value and display options for UI. Options builds them on first
 * access and caches them in _options, indexed in the order Enum.GetValues returns them. GetValue
 * locates a value's position with Find and reads that entry's display text from the cached array.
 * IsFlagged reports whether the enum type carries FlagsAttribute.
 */
using Sharp.Infra.Common.Extensions;
using static Sharp.Infra.Services.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sharp.Infra.Common
{
    public class EnumOptionsAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute, IOptionsAttribute
    {
        protected object _options;
        protected Type _enumType;
        protected int _maxSelected;

        public EnumOptionsAttribute(Type enumType, int MaxSelected = 1)
        {
            _enumType = enumType;
            _maxSelected = MaxSelected;
        }

        public int MaxSelected => _maxSelected;

        public IEnumerable<Common.IValueDisplayable> Options
        {
            get
            {
                if (_options == null)
                {
                    var values = Enum.GetValues(_enumType);
                    OptionDTO[] options = new OptionDTO[values.Length];
                    foreach (var item in values.OfType<Enum>().Select((Value, Index) => new { Value, Index }))
                    {
                        var display = item.Value.GetDisplay();
                        // A member with no display text leaves a null slot, so the array length
                        // always equals the member count and positions match Enum.GetValues.
                        if (display is not null)
                            options[item.Index] = new OptionDTO(item.Value, display);
                    }
                    _options = options;
                }
                return _options as IEnumerable<OptionDTO>;
            }
        }

        public string GetValue(object value)
        {
            var index = Options.Find(value, (x, y) => (y as OptionDTO).Value.Equals(x));
            // Calling Options in the line above guarantees the cache is filled before it is cast
            // back to an array here.
            return ((_options as OptionDTO[])!)[index].DisplayMember;
        }

        public bool IsFlagged()
        {
            return _enumType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0;
        }
    }
}
