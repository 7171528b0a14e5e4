namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the valid values for stock icons
  /// </summary>
  public enum StockIcon
  {
    /// <summary>No icon, or an invalid icon id</summary>
    None = -1,
    /// <summary>Blank document icon</summary>
    NoAssociation = 0,
    /// <summary>Document icon, with symbols indicating a file association</summary>
    DocumentAssociation = 1,
    /// <summary>Application icon</summary>
    Application = 2,
    /// <summary>Folder icon</summary>
    Folder = 3,
    /// <summary>Opened folder icon</summary>
    FolderOpen = 4,
    /// <summary>Generic icon for a 5.25-inch floppy disk drive</summary>
    Drive525 = 5,
    /// <summary>Generic icon for a 3.5-inch floppy disk drive</summary>
    Drive35 = 6,
    /// <summary>Generic icon for a removable drive</summary>
    DriveRemovable = 7,
    /// <summary>Generic icon for a fixed drive</summary>
    DriveFixed = 8,
    /// <summary>Generic icon for a network drive</summary>
    DriveNetwork = 9,
    /// <summary>Generic icon for a disconnected network drive</summary>
    DriveNetworkDisconnected = 10,
    /// <summary>Generic icon for a CD</summary>
    DriveCd = 11,
    /// <summary>Generic icon for a RAM disk</summary>
    DriveRam = 12,
    /// <summary>Entire network</summary>
    EntireNetwork = 13,
    /// <summary>A network</summary>
    NetworkServer = 15,
    /// <summary>A network printer</summary>
    NetworkPrinter = 16,
    /// <summary>Network</summary>
    Network = 17,
    /// <summary>Folder icon with a magnifying glass</summary>
    Find = 22,
    /// <summary>Help</summary>
    Help = 23,
    /// <summary>Overlay on a folder indicates shared files</summary>
    OverlayShare = 28,
    /// <summary>Overlay on a shortcut indicates that the object is not a physical file</summary>
    OverlayLink = 29,
    /// <summary>Overlay on a file object indicates that the real file is not present</summary>
    OverlaySlowFile = 30,
    /// <summary>Empty recycle bin</summary>
    RecycleBin = 31,
    /// <summary>Recycle bin that contains one or more items</summary>
    RecycleBinFull = 32,
    /// <summary>Audio CD media</summary>
    MediaCdAudio = 40,
    /// <summary>A secured file</summary>
    Lock = 47,
    /// <summary>Folder icon with a magnifying glass over a document</summary>
    SearchResults = 49,
    /// <summary>Internet printer</summary>
    InternetPrinter = 50,
    /// <summary>Network share</summary>
    NetworkShare = 51,
    /// <summary>Fax machine</summary>
    Fax = 52,
    /// <summary>Fax machine attached to a computer</summary>
    NetworkFax = 53,
    /// <summary>Icon of a page being printed</summary>
    PrinterFile = 54,
    /// <summary>Stack</summary>
    Stack = 55,
    /// <summary>Icon of a CD with a purple S stamped on it</summary>
    MediaSuperVideoCd = 56,
    /// <summary>Folder with a CD</summary>
    FolderStuffed = 57,
    /// <summary>A drive of undetermined type</summary>
    DriveUnknown = 58,
    /// <summary>A DVD</summary>
    DriveDvd = 59,
    /// <summary>DVD media</summary>
    MediaDvd = 60,
    /// <summary>DVD-RAM media</summary>
    MediaDvdRam = 61,
    /// <summary>A rewritable DVD</summary>
    MediaDvdRw = 62,
    /// <summary>A writeable DVD</summary>
    MediaDvdR = 63,
    /// <summary>A ROM DVD</summary>
    MediaDvdRom = 64,
    /// <summary>A CD with music</summary>
    MediaCdAudioPlus = 65,
    /// <summary>A rewritable CD</summary>
    MediaCdRw = 66,
    /// <summary>A writeable CD</summary>
    MediaCdR = 67,
    /// <summary>A CD with CDs coming out</summary>
    MediaCdBurn = 68,
    /// <summary>A blank CD</summary>
    MediaBlankCd = 69,
    /// <summary>ROM CD</summary>
    MediaCdRom = 70,
    /// <summary>A folder with audio files</summary>
    AudioFiles = 71,
    /// <summary>A folder with image files</summary>
    ImageFiles = 72,
    /// <summary>A folder with video files</summary>
    VideoFiles = 73,
    /// <summary>A folder with various files</summary>
    MixedFiles = 74,
    /// <summary>Back of a folder</summary>
    FolderBack = 75,
    /// <summary>An icon for a folder containing font files that lets users preview every font in their collection</summary>
    FolderFont = 76,
    /// <summary>Drop shield - used in UAC situations</summary>
    Shield = 77,
    /// <summary>A warning sign</summary>
    Warning = 78,
    /// <summary>Information</summary>
    Info = 79,
    /// <summary>Error</summary>
    Error = 80,
    /// <summary>A key - used in UAC situations</summary>
    Key = 81,
    /// <summary>Displays some software</summary>
    Software = 82,
    /// <summary>A pencil next to a rectangle</summary>
    Rename = 83,
    /// <summary>An X hovering over a rectangle</summary>
    Delete = 84,
    /// <summary>Audio DVD media</summary>
    MediaAduiDvd = 85,
    /// <summary>A DVD with a movie</summary>
    MediaMovieDvd = 86,
    /// <summary>Enhanced CD media</summary>
    MediaEnhancedCd = 87,
    /// <summary>Enhanced DVD media</summary>
    MediaEnhancedDvd = 88,
    /// <summary>HD-DVD</summary>
    MediaHdDvd = 89,
    /// <summary>Blue Ray disc</summary>
    MediaBluRay = 90,
    /// <summary>Video CD</summary>
    MediaVideoCd = 91,
    /// <summary>DVD with a plus</summary>
    MediaDvdPlusR = 92,
    /// <summary>Writeable DVD with a plus</summary>
    MediaDvdPlusRw = 93,
    /// <summary>Desktop computer</summary>
    DesktopPc = 94,
    /// <summary>PalmTop computer</summary>
    MobilePc = 95,
    /// <summary>A group of users</summary>
    Users = 96,
    /// <summary>A smart media unit</summary>
    MediaSmartMedia = 97,
    /// <summary>A compact flash unit</summary>
    MediaCompactFlash = 98,
    /// <summary>A cell phone</summary>
    DeviceCellPhone = 99,
    /// <summary>A camera</summary>
    DeviceCamera = 100,
    /// <summary>A video camera</summary>
    DeviceVideoCamera = 101,
    /// <summary>An audio player</summary>
    DeviceAudioPlayer = 102,
    /// <summary>A connection to a network</summary>
    NetworkConnection = 103,
    /// <summary>A planet</summary>
    Internet = 104,
    /// <summary>A zip file</summary>
    ZipFile = 105,
    /// <summary>Some software components</summary>
    Settings = 106,
    /// <summary>HD DVD drive</summary>
    DriveHdDvd = 132,
    /// <summary>BluRay drive</summary>
    DriveBluRay = 133,
    /// <summary>HD DVD ROM media</summary>
    MediaHdDvdRom = 134,
    /// <summary>A writeable HD DVD</summary>
    MediaHdDvdR = 135,
    /// <summary>HD DVD-RAM media</summary>
    MediaHdDvdRam = 136,
    /// <summary>A BluRay ROM media</summary>
    MediaBluRayRom = 137,
    /// <summary>A writeable BluRay</summary>
    MediaBluRayR = 138,
    /// <summary>A rewritable BluRay</summary>
    MediaBluRayRe = 139,
    /// <summary>Clustered disk array</summary>
    ClusteredDiskArray = 140,

    // names the crawler UI (077) uses
    Information16 = Info,
    Information16x16 = Info
  }
}
