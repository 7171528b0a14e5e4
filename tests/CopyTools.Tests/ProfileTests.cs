/*
 * Runs copy profiles end to end against an FTP server on the loopback address. Each test builds
 * src and dst folder trees under the server root and points profile end points at them through the
 * FTP plug-in. It then runs the profiles with ProfileRunner or ProfileScheduler and checks the
 * files left on disk. Other tests check what a profile set keeps through save and load, and which
 * profiles the schedule treats as waiting or as startup profiles. Every test calls LoadEndPoints
 * first, because CreateConfiguration("FTP") and CreateFtpEndPoint both depend on the definitions
 * in the shared EndPointManager.All.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cyotek.CopyTools;
using Cyotek.CopyTools.LogProviders;
using Cyotek.Net.Ftp.Profiles;
using Xunit;

namespace CopyTools.Tests
{
  public class ProfileTests
  {
    #region Methods

    [Fact]
    public void CopyJob_FtpEndPointFromPlugins_CopiesNewFilesAndLogs()
    {
      using (FtpServer server = new FtpServer())
      {
        string folder;
        string logFile;
        ProfileSet set;
        Profile profile;
        ProfileRunResult result;

        // The work folder holds the saved profile set and the job log. It sits beside src and dst
        // under the same server root, but outside the two folders the profile copies.
        folder = Path.Combine(server.Root, "work");
        Directory.CreateDirectory(Path.Combine(server.Root, "src", "sub"));
        Directory.CreateDirectory(Path.Combine(server.Root, "dst"));
        File.WriteAllText(Path.Combine(server.Root, "src", "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(server.Root, "src", "sub", "b.txt"), "beta");
        Directory.CreateDirectory(folder);
        logFile = Path.Combine(folder, "job.log");

        LoadEndPoints();
        // The test stops here with a plain failure if the FTP definition was not loaded from the
        // plug-ins, instead of failing later inside CreateFtpEndPoint.
        Assert.Contains(EndPointManager.All, definition => definition.ConfigName == "FTP");

        set = new ProfileSet();
        set.Profiles.Add(new Profile
        {
          Name = "Upload",
          CopyMode = CopyMode.Copy,
          IncludeSubFolders = true,
          Source = CreateFtpEndPoint(server, "/src"),
          Destination = CreateFtpEndPoint(server, "/dst")
        });
        // The profile is saved and loaded into a fresh ProfileSet before it runs. The run then
        // uses end points rebuilt from the file, which shows that the FTP connection settings
        // survive the round trip.
        set.Save(Path.Combine(folder, "profiles.cpx"), false, 0);

        set = new ProfileSet();
        set.Load(Path.Combine(folder, "profiles.cpx"));
        profile = set.Profiles.Single();

        // The text log goes to job.log. Its contents are passed as the message of the status
        // assertion below, so a failed run reports its own log.
        using (ProfileRunner runner = new ProfileRunner { Profile = profile, Logger = new TextFileLog { FileName = logFile } })
        {
          result = runner.Run();
        }

        // Assert.True with a message is used here instead of Assert.Equal, so that any status
        // other than Completed prints the whole log.
        Assert.True(ProfileStatus.Completed == profile.Status, File.ReadAllText(logFile));
        // There are two files: a.txt at the top and sub/b.txt, which is only copied because
        // IncludeSubFolders is true. Reading dst/sub/b.txt also shows that the sub folder was
        // created in the destination.
        Assert.Equal(2, result.FilesCopied);
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(server.Root, "dst", "a.txt")));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(server.Root, "dst", "sub", "b.txt")));
        Assert.Contains("Upload", File.ReadAllText(logFile));
      }
    }

    [Fact]
    public void MirrorJob_DeletesObsoleteFilesAndSkipsCurrentOnes()
    {
      using (FtpServer server = new FtpServer())
      {
        Profile profile;
        ProfileRunResult result;

        Directory.CreateDirectory(Path.Combine(server.Root, "src"));
        Directory.CreateDirectory(Path.Combine(server.Root, "dst"));
        File.WriteAllText(Path.Combine(server.Root, "src", "a.txt"), "alpha");
        // dst/a.txt matches its source, so Mirror must copy nothing (FilesCopied 0). old.txt has
        // no source counterpart, so it is the one file deleted.
        File.WriteAllText(Path.Combine(server.Root, "dst", "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(server.Root, "dst", "old.txt"), "obsolete");
        LoadEndPoints();

        profile = new Profile
        {
          Name = "Mirror",
          CopyMode = CopyMode.Mirror,
          Source = CreateFtpEndPoint(server, "/src"),
          Destination = CreateFtpEndPoint(server, "/dst")
        };

        // NullLog is used because this test checks no log output.
        using (ProfileRunner runner = new ProfileRunner { Profile = profile, Logger = new NullLog() })
        {
          result = runner.Run();
        }

        Assert.Equal(ProfileStatus.Completed, profile.Status);
        Assert.Equal(0, result.FilesCopied);
        Assert.Equal(1, result.FilesDeleted);
        Assert.False(File.Exists(Path.Combine(server.Root, "dst", "old.txt")));
      }
    }

    [Fact]
    public void ProfileSet_SaveAndLoad_KeepsGroupsAndSchedules()
    {
      string fileName;
      ProfileSet set;
      ProfileGroup group;
      Profile profile;

      LoadEndPoints();
      // Each run gets a unique temp name. The finally block deletes the file even if Save or Load
      // throws, so the assertions run against the loaded set after the file is gone.
      fileName = Path.Combine(Path.GetTempPath(), "ct-" + Guid.NewGuid().ToString("N") + ".cpx");
      group = new ProfileGroup { Id = Guid.NewGuid(), Name = "Backups" };
      // The profile refers to the group object. After the load, a Category named "Backups" shows
      // the reference was rebuilt from the saved groups. Source is an FTP configuration with no
      // connection settings.
      profile = new Profile { Name = "Nightly", Category = group, Source = EndPointManager.All.CreateConfiguration("FTP") };
      profile.Schedule.Frequency = ScheduleFrequency.EveryFewHours;
      profile.Schedule.Interval = 3;
      profile.Schedule.RunAtStartup = true;
      set = new ProfileSet();
      set.Groups.Add(group);
      set.Profiles.Add(profile);

      try
      {
        set.Save(fileName, false, 0);
        set = new ProfileSet();
        set.Load(fileName);
      }
      finally
      {
        File.Delete(fileName);
      }

      // This rebinds profile to the reloaded instance, so the startup check compares objects from
      // the loaded set.
      profile = set.Profiles.Single();
      Assert.Equal("Backups", profile.Category.Name);
      Assert.Equal(ScheduleFrequency.EveryFewHours, profile.Schedule.Frequency);
      Assert.Equal(3, profile.Schedule.Interval);
      // RunAtStartup is true only on this profile, so it must be the whole result of
      // GetStartupProfiles.
      Assert.Equal(new[] { profile }, set.GetStartupProfiles());
    }

    [Fact]
    public void Schedule_OverdueProfilesWaitUnlessManualOnly()
    {
      ProfileSet set;
      Profile overdue;
      Profile notDue;
      Profile manualOnly;
      DateTime lastRun;

      LoadEndPoints();
      // With a Daily frequency, the next run is the last run plus one day. For lastRun = now − 2
      // days, that gives now − 1 day, which is already past. "not due" last ran now, so it is next
      // due tomorrow. "manual" is just as overdue, but ForceManual keeps it out of the waiting
      // list.
      lastRun = DateTime.Now.AddDays(-2);
      set = new ProfileSet();
      overdue = AddDailyProfile(set, "overdue", lastRun);
      notDue = AddDailyProfile(set, "not due", DateTime.Now);
      manualOnly = AddDailyProfile(set, "manual", lastRun);
      manualOnly.Schedule.ForceManual = true;

      Assert.Equal(lastRun.AddDays(1), overdue.NextRun);
      Assert.Equal(new[] { overdue }, set.GetWaitingProfiles());
    }

    [Fact]
    public void Scheduler_RunsDueProfileThenTheOneAfterIt()
    {
      using (FtpServer server = new FtpServer())
      {
        ProfileSet set;
        Profile due;
        Profile after;

        Directory.CreateDirectory(Path.Combine(server.Root, "src"));
        File.WriteAllText(Path.Combine(server.Root, "src", "a.txt"), "alpha");
        LoadEndPoints();
        set = new ProfileSet();
        // "due" last ran two days ago, so it is overdue as soon as the scheduler starts. "after"
        // uses AfterProfile with RunAfter set to due.Id. It copies from /first, which only due
        // fills, into /second.
        due = AddDailyProfile(set, "due", DateTime.Now.AddDays(-2));
        due.Source = CreateFtpEndPoint(server, "/src");
        due.Destination = CreateFtpEndPoint(server, "/first");
        after = new Profile { Name = "after", Source = CreateFtpEndPoint(server, "/first"), Destination = CreateFtpEndPoint(server, "/second") };
        after.Schedule.Frequency = ScheduleFrequency.AfterProfile;
        after.Schedule.RunAfter = due.Id;
        set.Profiles.Add(after);

        // The count of 2 expects one Run event per profile. Wait returns false, failing the test,
        // if both have not fired within 60 seconds.
        using (CountdownEvent runs = new CountdownEvent(2))
        using (ProfileScheduler scheduler = new ProfileScheduler(null) { ProfileSet = set })
        {
          scheduler.Run += (sender, e) => runs.Signal();
          scheduler.Start();

          Assert.True(runs.Wait(TimeSpan.FromSeconds(60)));
        }

        // a.txt can only reach /second through /first, so its content here shows that the two
        // profiles ran in order.
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(server.Root, "second", "a.txt")));
        Assert.Equal(ProfileStatus.Completed, after.Status);
        // Running due moved its NextRun past the present.
        Assert.True(due.NextRun > DateTime.Now);
      }
    }

    /// <summary>
    /// Builds a Daily profile with the given last run and an FTP source that has no connection
    /// settings. It adds the profile to the set and returns it so the caller can adjust it.
    /// LoadEndPoints must have run first.
    /// </summary>
    private static Profile AddDailyProfile(ProfileSet set, string name, DateTime lastRun)
    {
      Profile profile;

      profile = new Profile { Name = name, LastRun = lastRun, Source = EndPointManager.All.CreateConfiguration("FTP") };
      profile.Schedule.Frequency = ScheduleFrequency.Daily;
      set.Profiles.Add(profile);

      return profile;
    }

    /// <summary>
    /// Loads endpointdefinitions.xml from the test base directory into the shared
    /// EndPointManager.All. Every test calls this, so it runs many times in one process.
    /// </summary>
    private static void LoadEndPoints()
    {
      // the test host is mono, so the program folder is the test folder rather than the startup path
      EndPointManager.All.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "endpointdefinitions.xml"));
    }

    private static EndPointConfiguration CreateFtpEndPoint(FtpServer server, string directory)
    {
      EndPointConfiguration configuration;
      FtpConnectionProfile connection;

      configuration = EndPointManager.All.CreateConfiguration("FTP");
      // the end point's own types live in the plug-in assembly loaded from Plugins
      connection = ((dynamic)configuration).Connection;
      connection.Host = "127.0.0.1";
      connection.Port = server.Port;
      connection.LogonType = LogonType.Annonymous;
      connection.RemoteDirectory = directory;

      return configuration;
    }

    #endregion
  }
}
