// 073 adds controls named like the Windows Forms ones; the 013 code means the Windows Forms controls.
global using ListBox = System.Windows.Forms.ListBox;
global using MenuStrip = System.Windows.Forms.MenuStrip;
global using SplitContainer = System.Windows.Forms.SplitContainer;
global using StatusStrip = System.Windows.Forms.StatusStrip;
global using TabControl = System.Windows.Forms.TabControl;
global using TextBox = System.Windows.Forms.TextBox;
global using ToolStrip = System.Windows.Forms.ToolStrip;
global using TreeView = System.Windows.Forms.TreeView;
// CommandBars names the main menu contract IMainMenu; generation A's main menu is an IMenu.
global using IMainMenu = Cyotek.ApplicationServices.IMenu;
