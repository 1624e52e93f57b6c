/// <summary>
/// This is a Model Class used to bind UI ComboBox Elements
/// </summary>
namespace Travelport.AutoPNRRetention.Model
{
    public class CustomNameValueModel
    {
        /// <summary>
        /// This model is used to allow ItemValue to get items that have been added in ComboBox
        /// </summary>
        public string ItemValue { get; set; }
        /// <summary>
        /// /// This model is used to allow ItemText to get items that have been added in ComboBox
        /// </summary>
        public string ItemText { get; set; }

    }
}
