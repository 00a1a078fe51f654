/*
 * Event arguments that carry no data and only signal that data changed.
 */
using System;


namespace DravoTec.WinForms.Internal {
  ///<g>Data.Other</g>
  public class DataChangedEventArgs : System.EventArgs {
    public DataChangedEventArgs() {}
  }
}
