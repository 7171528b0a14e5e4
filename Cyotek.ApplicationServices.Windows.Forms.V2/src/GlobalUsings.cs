// Docking names the 013 code takes from its docking library and that DockPanelSuite or the framework already has.
global using DockAreas = Cyotek.ApplicationServices.DockArea;
global using DockPane = WeifenLuo.WinFormsUI.Docking.DockPane;
global using DockPaneAlignment = WeifenLuo.WinFormsUI.Docking.DockAlignment;
// 073 adds controls named like the Windows Forms ones; the 013 code means the Windows Forms controls.
global using ComboBox = System.Windows.Forms.ComboBox;
global using ListView = System.Windows.Forms.ListView;
global using TextBox = System.Windows.Forms.TextBox;
// Designer files carry no imports.
global using ToolbarPanel = Cyotek.Windows.Forms.ToolbarPanel;
global using ColorDepth = System.Windows.Forms.ColorDepth;
global using FlowLayoutPanel = System.Windows.Forms.FlowLayoutPanel;
global using TabControl = System.Windows.Forms.TabControl;
