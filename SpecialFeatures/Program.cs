using System;
using System.Windows;
using System.Configuration;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace SpecialFeatures {
  public class App : Application {
    [System.Diagnostics.DebuggerNonUserCode()]
    public void InitializeComponent() {
      this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
    }

    /// <summary>
    /// WPF requires its UI thread to be a single-threaded apartment, so Main must keep this
    /// attribute.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.STAThreadAttribute()]
    public static void Main() {
      App app = new App();
      // StartupUri must be set before Run, because Run opens the startup window from it when the
      // application starts.
      app.InitializeComponent();
      app.Run();
    }
  }

  /// Represents single row of monthly sales data. Used to bind data to the chart.
  public class MonthlySales : INotifyPropertyChanged {
    /// Initialize default instance of the class.
    public MonthlySales() {
      month = "January";
      profit = 10;
      turnover = 30;
      margin = 10;
    }

    #region MonthlySales Members
    /// Month name.
    private string month;

    /// Sales profit.
    private double profit;

    /// Turnover.
    private double turnover;

    /// Margin.
    private double margin;
    #endregion

    /// Initialize instance of the class with specified values.
    /// <param name="month">Month name.</param>
    /// <param name="profit">Sales profit.</param>
    /// <param name="turnover">Turnover.</param>
    /// <param name="margin">Margin.</param>
    public MonthlySales(string month, double profit, double turnover, double margin) {
      this.month = month;
      this.profit = profit;
      this.turnover = turnover;
      this.margin = margin;
    }

    /// Provides display name.
    public override string ToString() {
      return month.ToString();
    }

    /// Gets/sets month name. 
    public string Month {
      get {
        return month;
      }
      set {
        month = value;
        // The name passed must match the property name exactly; the chart reads rows through the
        // paths "Month" and "Profit", and a mismatched name leaves bound values stale.
        OnPropertyChanged("Month");
      }
    }

    /// Gets/sets sales profit.
    public double Profit {
      get {
        return profit;
      }
      set {
        profit = value;
        OnPropertyChanged("Profit");
      }
    }

    /// Gets/sets turnover.
    public double Turnover {
      get {
        return turnover;
      }
      set {
        turnover = value;
        OnPropertyChanged("Turnover");
      }
    }

    /// Gets/sets margin.
    public double Margin {
      get {
        return margin;
      }
      set {
        margin = value;
        OnPropertyChanged("Margin");
      }
    }

    #region INotifyPropertyChanged Members
    /// The event used by framework to track changes in properties of the model.
    public event PropertyChangedEventHandler PropertyChanged;

    /// Sends notifications to framework when some property of the model is changed.
    protected void OnPropertyChanged(string info) {
      // Copying the delegate first keeps the null check and the call on the same list of handlers,
      // even if one unsubscribes between them.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) {
        handler(this, new PropertyChangedEventArgs(info));
      }
    }
    #endregion
  }

  /// <summary>
  /// Six sample rows shown as bars in this order; the collection raises change notifications when
  /// rows are added or removed.
  /// </summary>
  public class SalesList : ObservableCollection<MonthlySales> {
    public SalesList() {
      Add(new MonthlySales("Jan", 145.62, 212.88, 27.66));
      Add(new MonthlySales("Feb", 105.88, 242.08, 18.04));
      Add(new MonthlySales("March", 313.45, 442.66, 32.12));
      Add(new MonthlySales("April", 298.28, 367.52, 25.43));
      Add(new MonthlySales("May", 303.15, 402.12, 23.19));
      Add(new MonthlySales("June", 219.14, 338.04, 19.44));
    }
  }
}

namespace SpecialFeatures.Properties {
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
  internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
    /// <summary>
    /// One shared settings object, wrapped by Synchronized so it may be used from several threads.
    /// </summary>
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

    public static Settings Default {
      get {
        return defaultInstance;
      }
    }
  }
}

namespace SpecialFeatures.Properties {
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class Resources {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources() {
    }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        // Created on first use without a lock; two threads may each build a manager, which is
        // harmless since both load the same resources.
        if ((resourceMan == null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SpecialFeatures.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }

        return resourceMan;
      }
    }

    /// <summary>
    ///   Returns the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
      get {
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }
  }
}
