// The shortcut keys of the commands are the Windows Forms keys.
global using Keys = System.Windows.Forms.Keys;
