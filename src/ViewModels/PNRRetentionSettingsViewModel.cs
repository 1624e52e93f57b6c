using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Travelport.AutoPNRRetention.Model;
using Travelport.MvvmHelper;
using Travelport.MvvmHelper.ViewModels;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;

namespace Travelport.AutoPNRRetention.ViewModels
{
    /// <summary>
    /// Settings dialog state. The two radio selections are kept mutually exclusive, and each combo
    /// box is enabled only while its radio is selected.
    /// </summary>
    public class PNRRetentionSettingsViewModel : ViewModelBase
    {
        private ObservableCollection<CustomNameValueModel> objPNRCreationDate = new ObservableCollection<CustomNameValueModel>();
        private ObservableCollection<CustomNameValueModel> objLastBookedTravelDate = new ObservableCollection<CustomNameValueModel>();

        #region Constructor Method
        public PNRRetentionSettingsViewModel()
        {
            this.LoadPNRCreationDays();
            // Both lists must be filled before AddContent picks the current values.
            this.LoadLastBookingDays();
            this.AddContent();
        }
        #endregion

        #region Member

        /// <summary>
        /// This radio button is used to track if PNR Creation has been selected in UI
        /// </summary>
        private bool isPNRCreationSelected;

        /// <summary>
        /// This variable is used to track if the PNR Creation Combo Box is enabled.
        /// </summary>
        private bool isPNRCreationEnabled;

        /// <summary>
        /// This radio button is used to track if Last Booked has been selected in UI
        /// </summary>
        private bool isLastBookedSelected;

        /// <summary>
        /// This variable is used to track if the Last Booked Combo Box is enabled.
        /// </summary>
        private bool isLastBookedEnabled;

        /// <summary>
        /// This RelayCommand (MVVM) is used to execute the "Save" button
        /// </summary>
        private RelayCommand saveCommand;

        /// <summary>
        /// This variable is used to store the selected PNR Creationvalue from ComboBox
        /// </summary>
        private CustomNameValueModel pNRCreationRetentionRange;

        /// <summary>
        /// This variable is used to store the selected Last Booked value from ComboBox
        /// </summary>
        private CustomNameValueModel lastBookedRetentionRange;

        #endregion

        #region Properties Method

        /// <summary>
        /// This property is used to track if the PNR Creation Radio Button is Selected or not
        /// </summary>
        public bool IsPNRCreationSelected
        {
            get
            {
                return this.isPNRCreationSelected;
            }
            set
            {
                this.isPNRCreationSelected = value;

                // Selecting one mode clears the other through the backing fields, then raises both
                // change notifications so both radios refresh.
                if(this.isPNRCreationSelected)
                {
                    this.isLastBookedSelected = false;
                    this.isLastBookedEnabled = false;
                    this.isPNRCreationSelected = true;
                    this.isPNRCreationEnabled = true;
                }
                else
                {
                    this.isLastBookedSelected = true;
                    this.isLastBookedEnabled = true;
                    this.isPNRCreationSelected = false;
                    this.isPNRCreationEnabled = false;
                }

                OnPropertyChanged("IsLastBookedSelected");
                OnPropertyChanged("IsPNRCreationSelected");

                SetupScreen();
            }
        }

        /// <summary>
        /// This property is used to track if the PNR Creation Combo Box is enabled or not
        /// </summary>
        public bool IsPNRCreationEnabled
        {
            get
            {
                return this.isPNRCreationEnabled;
            }
            set
            {
                this.isPNRCreationEnabled = value;
                OnPropertyChanged("IsPNRCreationEnabled");
            }
        }
        /// <summary>
        /// This property is used to get and set the PNR Creation Combo Box value in UI.
        /// </summary>
        public CustomNameValueModel PNRCreationRetentionRange
        {
            get
            {
                return this.pNRCreationRetentionRange;
            }
            set
            {
                this.pNRCreationRetentionRange = value;
                OnPropertyChanged("PNRCreationRetentionRange");
            }
        }

        /// <summary>
        /// This property is used to get and set the Last Booked Combo Box value in UI.
        /// </summary>
        public CustomNameValueModel LastBookedRetentionRange
        {
            get
            {
                return this.lastBookedRetentionRange;
            }
            set
            {
                this.lastBookedRetentionRange = value;
                OnPropertyChanged("LastBookedRetentionRange");
            }
        }

        /// <summary>
        /// This property is used to track if the Last Booked Radio Button is Selected or not
        /// </summary>
        public bool IsLastBookedSelected
        {
            get
            {
                return this.isLastBookedSelected;
            }
            set
            {
                this.isLastBookedSelected = value;

                // Mirrors the IsPNRCreationSelected setter; the two must stay opposite.
                if(this.isLastBookedSelected)
                {
                    this.isLastBookedSelected = true;
                    this.isLastBookedEnabled = true;
                    this.isPNRCreationSelected = false;
                    this.isPNRCreationEnabled = false;
                }
                else
                {
                    this.isLastBookedSelected = false;
                    this.isLastBookedEnabled = false;
                    this.isPNRCreationSelected = true;
                    this.isPNRCreationEnabled = true;
                }

                OnPropertyChanged("IsLastBookedSelected");
                OnPropertyChanged("IsPNRCreationSelected");

                SetupScreen();
            }
        }

        /// <summary>
        /// This property is used to track if the Last Booked Combo Box is enabled or not
        /// </summary>
        public bool IsLastBookedEnabled
        {
            get
            {
                return this.isLastBookedEnabled;
            }
            set
            {
                this.isLastBookedEnabled = value;
                OnPropertyChanged("IsLastBookedEnabled");
            }
        }

        /// <summary>
        /// This commadn is used to execute on Save Button In MVVM
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand ?? (saveCommand = new RelayCommand(ExecuteSaveCommand));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is used to execute "Save" button of UI
        /// </summary>
        /// <param name="parameter"></param>
        private void ExecuteSaveCommand(object parameter)
        {
            // Exclusivity means only one branch runs, and the save writes both settings.
            if (IsPNRCreationSelected)
            {
                if (PNRCreationRetentionRange == null)
                {
                    UIHelper.Instance.ShowMessageBox("Invalid Entry!");
                }
                else
                {
                    this.StoreSettingsInXML();

                    UIHelper.Instance.ShowMessageBox("Saved Successfully!");

                    Common.Helper.GlobalHandler.CloseWindow();
                }
            }
            if (IsLastBookedSelected)
            {
                if (LastBookedRetentionRange == null)
                {
                    UIHelper.Instance.ShowMessageBox("Invalid Entry!");
                    return;
                }
                else
                {
                    this.StoreSettingsInXML();
                    UIHelper.Instance.ShowMessageBox("Saved Successfully!");
                    Common.Helper.GlobalHandler.CloseWindow();
                }
            }
        }

        /// <summary>
        /// This method is used to populate PNR Creation Combo Box in the UI with load.
        /// </summary>
        private void LoadPNRCreationDays()
        {
            // Choices run from 1 to 337 days, which matches the 337-day cap in SendAutoRetention.
            for (int i = 1; i < 338; i++)
            {
                if (i == 1)
                {
                    this.objPNRCreationDate.Add(new CustomNameValueModel() { ItemText = i.ToString() + " Day", ItemValue = i.ToString() });

                }
                else
                {
                    this.objPNRCreationDate.Add(new CustomNameValueModel() { ItemText = i.ToString() + " Days", ItemValue = i.ToString() });

                }
            }            
        }

        /// <summary>
        /// This method is used to populate Last Booked Combo Box in the UI with load.
        /// </summary>
        private void LoadLastBookingDays()
        {
            // Choices run from 1 to 180 days.
            for (int i = 1; i < 181; i++)
            {
                if (i == 1)
                {
                    this.objLastBookedTravelDate.Add(new CustomNameValueModel() { ItemText = i.ToString() + " Day", ItemValue = i.ToString() });

                }
                else
                {
                    this.objLastBookedTravelDate.Add(new CustomNameValueModel() { ItemText = i.ToString() + " Days", ItemValue = i.ToString() });

                }
            }
        }

        /// <summary>
        /// This property is used to integrate the PNR Creation Combo Box values and string text along with the UI.
        /// </summary>
        public ObservableCollection<CustomNameValueModel> ObjPNRCreationDate
        {
            get
            {
                return this.objPNRCreationDate;
            }
        }

        /// <summary>
        /// This property is used to integrate the Last Booked Combo Box values and string text along with the UI.
        /// </summary>
        public ObservableCollection<CustomNameValueModel> ObjLastBookedTravelDate
        {
            get
            {
                return this.objLastBookedTravelDate;
            }
        }

        /// <summary>
        /// This method is used to setup the UI from the saved XML file or defaults.
        /// </summary>
        public void AddContent()
        {
            // New model objects are created here, so the selected items are not instances from the
            // lists. Any combo match has to come from the binding.
            this.pNRCreationRetentionRange = new CustomNameValueModel();
            this.lastBookedRetentionRange = new CustomNameValueModel();
            // Setting IsPNRCreationSelected and then IsLastBookedSelected means the second
            // assignment wins. When both are true, Last Booked ends up selected.
            this.IsPNRCreationSelected = Common.Helper.IsPNRCreationEnabled;
            this.PNRCreationRetentionRange.ItemText = Common.Helper.PNRCreationDateRange.ToString() + " Day";
            this.PNRCreationRetentionRange.ItemValue = Common.Helper.PNRCreationDateRange.ToString();

            if (Common.Helper.PNRCreationDateRange == 1)
            {
                this.PNRCreationRetentionRange.ItemText = Common.Helper.PNRCreationDateRange.ToString() + " Day";
            }
            else
            {
                this.PNRCreationRetentionRange.ItemText = Common.Helper.PNRCreationDateRange.ToString() + " Days";
            }

            this.IsLastBookedSelected = Common.Helper.IsLastBookedEnabled;
            this.LastBookedRetentionRange.ItemText = Common.Helper.LastBookedDateRange.ToString() + " Day";
            this.LastBookedRetentionRange.ItemValue = Common.Helper.LastBookedDateRange.ToString();

            if (Common.Helper.LastBookedDateRange == 1)
            {
                this.LastBookedRetentionRange.ItemText = Common.Helper.LastBookedDateRange.ToString() + " Day";
            }
            else
            {
                this.LastBookedRetentionRange.ItemText = Common.Helper.LastBookedDateRange.ToString() + " Days";
            }
        }

        /// <summary>
        /// This method is used to Store the user preferred settings in XML file so that it can be restored in case of a system crash / Licence Expirye.
        /// </summary>
        private void StoreSettingsInXML()
        {
            try
            {
                string settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Travelport\\Smartpoint\\AutoPNRRetentionDefaults.xml";

                // The read-only flag is cleared first so that Delete does not fail on a read-only
                // file.
                if (File.Exists(settingsFilePath))
                {
                    FileInfo fileInfo = new FileInfo(settingsFilePath);
                    fileInfo.IsReadOnly = false;
                    fileInfo.Delete();
                }

                DataSet ds = new DataSet("RetentionDateRanges");

                #region Defining Retention Date Range
                DataTable RetentionDateRanges = new DataTable("RetentionDateRange");

                RetentionDateRanges.Columns.Add(new DataColumn("IsPNRCreationEnabled", typeof(bool)));
                RetentionDateRanges.Columns.Add(new DataColumn("PNRCreationDateRange", typeof(string)));
                RetentionDateRanges.Columns.Add(new DataColumn("IsLastBookedEnabled", typeof(bool)));
                RetentionDateRanges.Columns.Add(new DataColumn("LastBookedDateRange", typeof(string)));

                DataRow dr = RetentionDateRanges.NewRow();

                dr["IsPNRCreationEnabled"] = IsPNRCreationSelected;
                // The mode that is not selected saves its default, 337 or 90, and never a value
                // from the combo box.
                dr["PNRCreationDateRange"] = "337";

                if (IsPNRCreationSelected)
                {
                    dr["PNRCreationDateRange"] = PNRCreationRetentionRange.ItemValue.ToString();
                }

                dr["IsLastBookedEnabled"] = IsLastBookedSelected;

                dr["LastBookedDateRange"] = "90";
                if (IsLastBookedSelected)
                {
                    dr["LastBookedDateRange"] = LastBookedRetentionRange.ItemValue.ToString();
                }
                RetentionDateRanges.Rows.Add(dr);
                #endregion

                ds.Tables.Add(RetentionDateRanges);

                ds.WriteXml(settingsFilePath);

                #region Setting Date Values In Custom Defined Parameters

                Common.Helper.IsPNRCreationEnabled = IsPNRCreationSelected;
                Common.Helper.PNRCreationDateRange = 337;

                if (IsPNRCreationSelected)
                {
                    // This throws if ItemValue is not numeric; the combo values are always
                    // numeric.
                    Common.Helper.PNRCreationDateRange = Convert.ToInt32(this.PNRCreationRetentionRange.ItemValue.ToString());
                }

                Common.Helper.IsLastBookedEnabled = IsLastBookedSelected;
                Common.Helper.LastBookedDateRange = 90;

                if (IsLastBookedSelected)
                {
                    Common.Helper.LastBookedDateRange = Convert.ToInt32(this.LastBookedRetentionRange.ItemValue.ToString());
                }
                #endregion 
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method is used to handle radio button clicks
        /// </summary>
        private void SetupScreen()
        {
            this.IsLastBookedEnabled = this.IsLastBookedSelected;
            this.IsPNRCreationEnabled = this.IsPNRCreationSelected;            
        }
        #endregion
    }
}
