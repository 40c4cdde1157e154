namespace Sharp.Infra.Common
{
    public class OptionSelectableDTO:OptionDTO, IValueDisplaybleSelectable
    {


        /// <summary>
        /// Uma classe auxiliar para fornecer as opções de enums para as IU's
        /// </summary>
        /// <param name="value">Valor em si, tipado</param>
        /// <param name="display">Valor exibível correspondente</param>
        /// <param name="isSelected">Determina se esse valor está ou não selcionado</param>
        public OptionSelectableDTO(object value, string display, bool isSelected = false) : base(value, display)
        {
            this.IsSelected = isSelected;
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no change notification to bound views.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
