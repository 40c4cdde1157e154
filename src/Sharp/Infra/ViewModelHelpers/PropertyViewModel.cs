/*
 * Presents one property of a model object, located by an ObjectPropertyPath, as a categorised
 * value item. The constructors taking only a path read the property's attributes.
 * CategoryAttribute sets Category, DisplayAttribute sets the label, and one of four value
 * attributes picks an update method. That method corrects the property's current value through the
 * attribute and stores the result as the display string Value. It runs once at construction and
 * again on each RefreshValue call. Model returns the property's current value, not the object
 * passed in.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Sharp.Infra.Common;
using Sharp.Infra.Services;



namespace Sharp.Infra.ViewModelHelpers
{
    public class PropertyViewModel : CategoricalValueItemViewModel, IHierarchicalItemVm

    {
        #region Variables

        /// <summary>
        /// The value attribute found last in Construct; each update method casts it to its own
        /// attribute type.
        /// </summary>
        protected Attribute _valueAttribute;
        protected delegate void UpdateValueDelegate();

        /// <summary>
        /// Null when no value attribute was found, and RefreshValue then does nothing.
        /// </summary>
        protected UpdateValueDelegate _updadteByAttribute;




        #endregion

        public ObjectPropertyPath ObjPropPath { get; }



        #region IHierarchicalItemVm Members
        public override string DisplayMember { get => _displayMember; }

        public virtual int Level { get => 0; set { } }
        #endregion

        #region Constructor
        /// <summary>
        /// Takes the label, category and value as given and reads no attributes, so no update
        /// method is set. The parameters go to the base as displayMember, value, category, matching
        /// the base's order.
        /// </summary>
        public PropertyViewModel(ObjectPropertyPath opp, string displayMember, string category = null, string value = null) : base(opp, displayMember, value, category)
        {
            ObjPropPath = opp;


        }

        public PropertyViewModel(object obj, string propertyName) : base(obj)
        {
            ObjPropPath = new ObjectPropertyPath(obj, propertyName);
            Construct();
        }

        public PropertyViewModel(ObjectPropertyPath opp) : base(opp)
        {
            ObjPropPath = opp;
            Construct();
        }

        private void Construct()
        {




            // Exact type tests, so attribute subclasses are ignored. If several value attributes
            // are present, the last one read sets the update method.
            foreach (var att in ObjPropPath.Attributes)
            {
                if (att.GetType() == typeof(CategoryAttribute))
                {
                    Category = (att as CategoryAttribute).Category;
                }
                else if (att.GetType() == typeof(DisplayAttribute))
                {
                    // ObjPropPath.Index lets an indexed property number its label; see
                    // GetStrAttributeInfo.
                    _displayMember = GetStrAttributeInfo(ObjPropPath.Obj, (att as DisplayAttribute).Name, ObjPropPath.Index);


                }
                #region ValueFixing
                else if (att.GetType() == typeof(CustomRangeAttribute))
                {
                    _updadteByAttribute = UpdateCustomRangeValue;
                    _valueAttribute = att;

                }
                else if (att.GetType() == typeof(RangeIntAsDecimalAttribute))
                {
                    _updadteByAttribute = UpdateRangeIntValue;
                    _valueAttribute = att;
                }
                else if (att.GetType() == typeof(OptionsAttribute))
                {
                    _updadteByAttribute = UpdateOptionsValue;
                    _valueAttribute = att;
                }
                else if (att.GetType() == typeof(StringLcdAttribute))
                {
                    _updadteByAttribute = UpdateStringLcdValue;
                    _valueAttribute = att;
                }
                #endregion

            }

            _updadteByAttribute?.Invoke();



        }

        private void UpdateStringLcdValue()
        {
            object modelObj = ObjPropPath.Value;
            var lcd = _valueAttribute as StringLcdAttribute;


            // The property value is cast to string, so this attribute works only on string
            // properties.
            Value = lcd.Fix((string)modelObj);


        }

        private void UpdateOptionsValue()
        {
            object modelObj = ObjPropPath.Value;

            var optionsAttrib = _valueAttribute as OptionsAttribute;
            modelObj = optionsAttrib.Fix(modelObj);
            Value = optionsAttrib.GetValue(modelObj);
        }

        private void UpdateCustomRangeValue()
        {
            object modelObj = ObjPropPath.Value;
            var rgAttrib = _valueAttribute as CustomRangeAttribute;
            modelObj = rgAttrib.Fix(modelObj);
            Value = modelObj.ToString();

        }



        protected void UpdateRangeIntValue()
        {
            object modelObj = ObjPropPath.Value;

            var rgInt = _valueAttribute as RangeIntAsDecimalAttribute;
            modelObj = rgInt.Fix(modelObj);
            // The corrected value is converted to Int32 before GetValue turns it into the display
            // string.
            Value = rgInt.GetValue((int)Services.Services.Converter.ByTypeCode(modelObj, TypeCode.Int32));


        }
        #endregion

        #region Methods
        /// <summary>
        /// Turns an attribute text into a label. Text in braces names a public method of obj,
        /// called with idx when idx is above -1 and with no arguments otherwise; for example,
        /// "{GetName}" calls obj.GetName(). Other text becomes a format string when idx is set,
        /// numbering from 1: "Channel {0}" with idx 2 gives "Channel 3". Without an index, the text
        /// is returned as is.
        /// </summary>
        protected string GetStrAttributeInfo(object obj, string attrValue, int idx = -1)
        {
            string strAttr = null;
            if (attrValue[0] == '{')
            {
                // Drops the first and last characters, the braces.
                string key = attrValue.Substring(1, attrValue.Length - 2);
                MethodInfo mi = obj.GetType().GetMethod(key);
                if (idx > -1)
                {
                    strAttr = (string)mi.Invoke(obj, new object[] { idx });
                }
                else
                {
                    strAttr = (string)mi.Invoke(obj, null);
                }
            }
            else if (idx > -1)
            {
                strAttr = string.Format(attrValue, idx + 1);

            }
            else
            {
                strAttr = attrValue;
            }



            return strAttr;

        }
        #endregion
        #region IItemViewModel Members

        public override object Model { get { return ObjPropPath.Value; } }

        /// <summary>
        /// Empty override: unlike the base, this raises no DisplayMember notification.
        /// </summary>
        public override void RefreshDisplay()
        {

        }

        public void RefreshValue()
        {
            _updadteByAttribute?.Invoke();
        }




        /// <summary>
        /// Two items are equal when they have the same runtime type and their ObjPropPath values
        /// are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                if (ObjPropPath == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                if (ObjPropPath == null)
                {
                    return false;
                }

            }



            if (this.GetType() != obj.GetType()) return false;

            var other = (PropertyViewModel)obj;

            return this.ObjPropPath.Equals(other.ObjPropPath);
        }

        #endregion
    }


}
