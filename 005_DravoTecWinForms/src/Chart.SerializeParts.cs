/*
 * Reads and writes chart state through one IPersistBase, where each method handles both directions
 * under a writing flag and, for most, a merge flag that picks between persisting whole objects and
 * updating selected fields. The string table goes out as key/value pairs closed by an empty key,
 * and the palette as a full object or just its name. Extensions and layout parts are persisted as
 * typed objects. Loading the layout rebinds commands to the tool and menu bars only after those
 * bars are read. Helpers remove an attribute across the attribute collections and gather every
 * axis.
 */
namespace DravoTec.WinForms {
    using DravoTec.WinForms.Adornments;
    using DravoTec.WinForms.Internal;
    using System;
    using System.Collections;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Security.Permissions;
    using System.Runtime.Remoting;
    using System.Windows.Forms;
    
    using StrArray = System.String [];

    public partial class Chart
	{
        private void SerializeStringTable(bool writing, Internal.IPersistBase persist) {
            string text = default(string);
            string key = default(string);
            // The presence flag is persisted first so a reader knows whether pairs follow; when
            // reading, the stored value replaces the local one.
            bool hasTable = maskOverrides != null;
            persist.Serialize("StringTable", ref hasTable, false);

            if (hasTable) {
                if (writing == true) {
                    foreach (string s in maskOverrides.Keys) {
                        text = s;
                        persist.Serialize("Key", ref text);
                        text = (string) maskOverrides[s];
                        persist.Serialize("Value", ref text);
                    }
                    // An empty key marks the end of the list, so an empty string can never be kept
                    // as a real key.
                    text = string.Empty;
                    persist.Serialize("Key", ref text);
                } else {
                    text = string.Empty;
                    key = string.Empty;
                    while (true) {
                        persist.Serialize("Key", ref key);
                        // A null or empty key ends the read; each earlier pair goes to
                        // SetMessageText.
                        if (key == null || key.Length == 0) {
                            return;
                        }
                        // text is not reset between pairs, so it carries its previous value into
                        // each call.
                        persist.Serialize("Value", ref text);
                        SetMessageText(key, text);
                    }
                }
            }
        }



        private void SerializePalette(bool writing, Internal.IPersistBase persist, bool merge) {
            string text = default(string);
            // Without merge the palette is persisted as a whole object; when reading, a fresh
            // Palette is created first for Serialize to fill.
            if (merge == false) {
                if (writing == false) {
                    activePalette = new Internal.Palette();
                }
                activePalette = (Internal.Palette) persist.Serialize("Palette", activePalette, null, 0);
                return;
            }

            text = activePalette.Name;
            // A merge write leaves out the name "Default". A reader then gets null and falls back
            // to "Default" below.
            if (writing == true && text == "Default") {
                return;
            }

            persist.Serialize("Palette", ref text);
            if (writing == true) {
                return;
            }

            if (text == null) {
                text = "Default";
            }
            activePalette = new Internal.Palette(text);
        }


        private void SerializeExtensions(bool writing, Internal.IPersistBase persist, bool merge) {
            if (writing == true) {
                persist.Serialize("Extensions", extensions, "ExtensionCollection", 0);
                return;
            }

            EventHandler createObjectDelegate = null;
            bool isDelegateSet = false;
            // Without merge, or with no existing collection, extensions are reset and read fresh.
            // Otherwise the persister's object-creation delegate is routed through
            // extensions.OnCreateObject, with the prior one saved.
            if (merge == false || extensions == null) {
                ResetByFlags(ChartOperation.Extensions);
            } else {
                createObjectDelegate = persist.CreateObjectDelegate;
                isDelegateSet = true;
                extensions.CreateObjectDelegate = createObjectDelegate;
                persist.CreateObjectDelegate = new EventHandler(extensions.OnCreateObject);
            }

            extensions = (ExtensionCollection) persist.Serialize("Extensions", extensions, "ExtensionCollection", 0);

            // Restores the saved delegate so later objects are not created through this
            // collection.
            if (isDelegateSet == true) {
                persist.CreateObjectDelegate = createObjectDelegate;
            }
        }


        private void SerializeLayout(bool writing, Internal.IPersistBase persist, bool merge) {
            CommandCollection commandCollection = default(CommandCollection);
            Internal.IAdornment adornment = default(Internal.IAdornment);

            if (merge == false) {
                commandCollection = commands;
                commands = (CommandCollection) persist.Serialize(null, commands, "CommandCollection", 0);
                // The second argument tells EnsureCommands whether reading replaced the command
                // collection with a new instance.
                if (writing == false && commands != null) {
                    EnsureCommands(true, commandCollection != commands, true);
                }
            }

            // The four bars are persisted in both merge and full modes.
            toolBar = (ToolBar) persist.Serialize("ToolBar", toolBar, "ToolBar", 0);
            menuBar = (ToolBar) persist.Serialize("MenuBar", menuBar, "ToolBar", 0);
            legendBox = (LegendBox) persist.Serialize("LegendBox", legendBox, "LegendBox", 0);
            dataGrid = (DataGrid) persist.Serialize("DataGrid", dataGrid, "DataGrid", 0);

            if (merge == false) {
                if (writing == false) {
                    // On a full read, the draw surface is updated before the frame is read.
                    UpdateDrawSurfaceControl(false);
                }
                frame = (Internal.DockableFrame) persist.Serialize(null, frame, null, 0);
            } else if (writing == true) {
                persist.Serialize("Border", frame.Border, null, DravoTec.WinForms.Internal.ObjFlags.TreatFieldsAsProperties);
                persist.Serialize("Background", frame.Background, null, DravoTec.WinForms.Internal.ObjFlags.TreatFieldsAsProperties);
            } else {
                adornment = (Internal.IAdornment) persist.Serialize("Border", frame.Border, null, DravoTec.WinForms.Internal.ObjFlags.TreatFieldsAsProperties);
                // A null border read in merge mode replaces the current one only when the
                // Inherited flag is clear, so inherited loads keep the existing adornment.
                if (adornment != null || (persist.Flags & DravoTec.WinForms.Internal.PersFlags.Inherited) == 0) {
					frame.Border = adornment;
				}

				adornment = (Internal.IAdornment) persist.Serialize("Background", frame.Background, null, DravoTec.WinForms.Internal.ObjFlags.TreatFieldsAsProperties);
				if (adornment != null || (persist.Flags & DravoTec.WinForms.Internal.PersFlags.Inherited) == 0) {
					frame.Background = adornment;
				}

                // Bars read in merge mode are shown again if already framed, or added otherwise.
                this.RefreshDockBar(toolBar);
                this.RefreshDockBar(menuBar);
                this.RefreshDockBar(legendBox);
                this.RefreshDockBar(dataGrid);
            }

            if (writing == false) {
                // Commands are bound only after both bars are read; the true argument marks the
                // menu bar.
                this.EnsureCommands(false, false, false);
				CommandBinder.BindToolBar(commands, toolBar, false, this.InteractiveImage);
				CommandBinder.BindToolBar(commands, menuBar, true, this.InteractiveImage);
            }
        }



        /// <summary>
        /// A bar that already has a frame gets its own Visible value assigned again; an unframed
        /// bar is added; null is ignored.
        /// </summary>
        private void RefreshDockBar(Internal.IDockableBar bar) {
            if (bar != null && bar.Frame != null) {
                bar.Visible = bar.Visible;
            } else if (bar != null) {
                this.AddBar(bar);
            }
        }


        /// <summary>
        /// Returns true only when neither series nor point attributes exist and conditional
        /// attributes are null or empty.
        /// </summary>
        internal bool RemoveAttribute(Internal.AttributeCode code)
        {
            if (seriesAttributes != null) {
                seriesAttributes.RemoveAttributeFromAllItems(code);
            }
            if (pointAttributes != null) {
                pointAttributes.RemoveAttribute(code);
            }
            GlobalAttributes attributes = globalAttributes;
            // Clears this code's multi flag from the global mask.
            attributes.MultiMask &= ~Internal.AttributesBase.AttributeCodeToMultiFlag(code);
            if (pointAttributes != null || seriesAttributes != null) {
                return false;
            }
            if (conditionalAttributes == null) {
                return true;
            }
            return conditionalAttributes.Count == 0;
        }

        /// <summary>
        /// Collects axes pane by pane in pane order, then appends the X axes when asked.
        /// </summary>
        internal Axis [] GetAllAxes(bool includeAxesX) {
            ArrayList axesList = new ArrayList();

            foreach (Pane current in panes) {
                axesList.AddRange(current.Axes);
            }
			if (includeAxesX) {
                axesList.AddRange(axesXCollection);
            }
            Axis[] axes = new Axis[axesList.Count];
            axesList.CopyTo(axes);
            return axes;
        }
    }
}
