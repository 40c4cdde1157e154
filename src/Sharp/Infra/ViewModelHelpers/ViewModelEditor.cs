using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    // Interface que acha os metodos e as permite interrogar por configuracoes de edicao

    #region ViewModelEditor
    public class ViewModelEditor : IEditableViewModel, IPropertiesEditables
    {
        Action<string> _OnChanged;

        /// <summary>
        /// Lista de todos os items a editar
        /// </summary>
        List<ItemUiEdit> _itemsEditor = new List<ItemUiEdit>();

        List<ExchangeValue> _exLst = new List<ExchangeValue>();

        
        #region Exchanging data to this type

        /// <summary>
        /// A single callback that both reads and writes the property. A non-null value is written
        /// and null is returned; passing null reads the current value instead, so a null value can
        /// never be written this way.
        /// </summary>
        class ExchangeValue
        {
            ObjectPropertyPath _opp;
            public ExchangeValue(ObjectPropertyPath opp)
            {
                _opp = opp;
            }

            public virtual Object Exchange(object value)
            {
                if (value != null)
                {
                    _opp.Value = value;
                    return null;
                }
                else 
                    return _opp.Value;
            }
        }
         #endregion

        /// <summary>
        /// If "OnAnyChanged" is null the class operates in a way where it is not responsable to notify a change, but
        /// a IObservable in the edit controler do this service. Otherwise, this class notifies as requested by the Action.
        /// </summary>
        public ViewModelEditor(ObjectPropertyPath model, Action<string> OnAnyChanged = null)
        {
            _OnChanged = OnAnyChanged;
            CreateEditor(model, _itemsEditor);
        }

        private void CreateEditor(ObjectPropertyPath model, List<ItemUiEdit> itemsEditor)
        {
            // Only values whose type code is Object, as a class is, are expanded into groups; every
            // other value, null included, becomes a leaf editor.
            if (Type.GetTypeCode(model.Value?.GetType()) != TypeCode.Object)
                itemsEditor.Add(CreateItemEditor(model));
            else
            {
                var children = new List<ItemUiEdit>();
                // Cria editor para cada item dentro do sub-nivel
                foreach (var pi in model.Value.GetType().GetProperties())
                    if (Services.Services.IsCollectionProperty(pi))
                    {
                        // A null collection has no elements to edit.
                        var col = (pi.GetValue(model.Value) as System.Collections.IEnumerable) ?? Array.Empty<object>();
                        var e = col.GetEnumerator();
                        int count = 0;
                        while (e.MoveNext())
                        {
                            var opp = new ObjectPropertyPath(model.Value,pi.Name,count++);
                            CreateEditor(opp, children);
                        }
                    }
                    else
                    {
                        var opp = new ObjectPropertyPath(model.Value, pi.Name);
                        CreateEditor(opp, children);
                    }

                var items = children.ToArray();
                var propDescription = CreateItemInfo(model);
                itemsEditor.Add(new GroupUiEdit(propDescription, items));
            }

        }
        
        /// <summary>
        /// Reads Category and Display attributes into a ValInfo. For collection values the Display
        /// name is used as a format string, so "Item {0}" for index 2 becomes "Item 3".
        /// </summary>
        private ValInfo CreateItemInfo(ObjectPropertyPath model)
        {
            string caption = null;
            string description = null;
            string category = null;
            foreach (var a in model.Attributes)
                if (a.GetType() == typeof(CategoryAttribute))
                    category = (a as CategoryAttribute).Category;
                else
                    if (a.GetType() == typeof(DisplayAttribute))
                    {
                        caption = (a as DisplayAttribute).Name;
                        // If it is a collection than the Display.Name attribute can request the item number
                        if (model.ObjValue is System.Collections.IEnumerable)
                        {
                            caption = string.Format(caption, model.Index + 1);
                        }
                    }
            return new ValInfo(caption, description, category);
        }

        /// <summary>
        /// Picks the editor from the property's attributes. If several match, the last one wins. A
        /// property with no matching attribute, or an Options type other than bool or byte, throws.
        /// </summary>
        private ValUiEdit CreateItemEditor(ObjectPropertyPath model)
        {
            var exchange = new ExchangeValue(model);

            IValEdit vedit = null;

            var attributes = model.Attributes;
            foreach (var a in attributes)
                if (a.GetType() == typeof(CustomRangeAttribute))
                {
                    var r = a as CustomRangeAttribute;
                    vedit = new RangeEdit(r.OperandType, r.Minimum, r.Maximum, new ExchangeData(exchange.Exchange));
                }
                else if (a.GetType() == typeof(RangeIntAsDecimalAttribute))
                {
                    var r = a as RangeIntAsDecimalAttribute;
                    vedit = new RangeIntAsDecimaEdit(r.OperandType, r.Minimum, r.Maximum,r.DecPlaces, new ExchangeData(exchange.Exchange));
                }
                else if (a.GetType() == typeof(OptionsAttribute))
                {
                    var r = a as OptionsAttribute;
                    switch (Type.GetTypeCode(r.OperandType))
                    {
                        case TypeCode.Boolean:
                            vedit = new OptNumEdit<bool>(false,true , r.Options,
                                new ExchangeData(exchange.Exchange));
                            break;
                        case TypeCode.Byte:
                            vedit = new OptNumEdit<byte>((byte)r.Minimum,(byte) r.Maximum, r.Options,
                                new ExchangeData(exchange.Exchange));
                            break;
                    }
                }
                else if (a.GetType() == typeof(StringLcdAttribute))
                {
                    var sla = a as StringLcdAttribute;
                    vedit = new StringLcdEdit(sla.Validator, new ExchangeData(exchange.Exchange));
                }
                
            if (vedit == null)
                throw new InvalidOperationException("ValEdit not defined");

            var prop_info = CreateItemInfo(model);

            // Configura a editores para notificar este ViewModelEditor por mudanca de valor
            vedit.NotifierValueChanged = _OnChanged;

            var item_info = new ValUiEdit(vedit,prop_info);
            // Kept alive for the editor's lifetime with the exchange delegate it wraps.
            _exLst.Add(exchange);
            return item_info;
        }

        public ItemUiEdit[] GetPropertiesEditSettings()
        {
            return _itemsEditor.ToArray();
        }

    }
    #endregion
}
