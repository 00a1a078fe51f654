/*
 * Provides designer helpers: string slicing, change notification for components that are given a
 * chart, and lazy lookup of types in a designer assembly.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DravoTec.WinForms.Internal {
  internal struct DesignerUtil {

    internal const double MaxValue = double.MaxValue;
    static System.Reflection.Assembly designerAssembly;

    /// <summary>
    /// A null start begins at index 0, a missing start gives an empty string, and a missing end
    /// gives the rest of the text. For example, "a(b)c" with "(" and ')' yields "b".
    /// </summary>
    internal static string SubstringBetween(string text, string start, char end) {
      int  startIndex = 0;
      if (start != null) {
        startIndex = text.IndexOf(start);
        if (startIndex == -1) {
          return string.Empty;
        }
        startIndex += start.Length;
      }
      int endIndex = text.IndexOf(end, startIndex);
      if (endIndex == -1) {
        return text.Substring(startIndex);
      }
      return text.Substring(startIndex, endIndex - startIndex);
    }

    /// <summary>
    /// Each component is wrapped in change-service notifications while its Chart property is set
    /// through reflection.
    /// </summary>
    internal static void NotifyComponentsChanged(IComponent[] components, object chart) {
      foreach (IComponent component in components) {
        IComponent current = component;
        IComponentChangeService service = null;
        if (current.Site != null) {
          service = (IComponentChangeService) current.Site.GetService(typeof (IComponentChangeService));
        }
        if (service != null) {
          service.OnComponentChanging(current, null);
        }
        try {
          // Components with no settable Chart property raise MissingMethodException, which is
          // ignored, so they still get notifications and a refresh.
          current.GetType().InvokeMember("Chart", BindingFlags.SetProperty, null, current, new object[] { chart });
        }
        catch (MissingMethodException) {
        }
        if (service != null) {
          service.OnComponentChanged(current, null, null, null);
        }
        // This discards cached property descriptors so that property grids re-read the component.
        TypeDescriptor.Refresh(current);
      }
    }

    /// <summary>
    /// The loaded assembly is cached in a static field, and any exception results in null. After a
    /// failed load the field stays null, so the next call tries again.
    /// </summary>
    public static Type GetDesignerType(string typeName) {
      Type type;
      try {
        if (designerAssembly == null) {
          designerAssembly = System.Reflection.Assembly.Load("DravoTec.Designer, Version=7.0.4041.29513");
        }
        if (designerAssembly == null) {
          type = null;
        }
        else {
          // typeName is a short name that is resolved inside the designer namespace.
          string tn = "DravoTec.Designer." + typeName;
          type = designerAssembly.GetType(tn);
        }
      }
      catch {
        type = null;
      }
      return type;
    }
  }

  [AttributeUsage(AttributeTargets.Property)]
  public sealed class NoDocCollectionAttribute : Attribute {}
}
