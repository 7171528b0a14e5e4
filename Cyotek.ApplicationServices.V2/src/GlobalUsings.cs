// The 003 contracts name Keys without an import; the implementations use the Windows Forms keys.
global using Keys = System.Windows.Forms.Keys;
global using Resources = Cyotek.ApplicationServices.Properties.Resources;
