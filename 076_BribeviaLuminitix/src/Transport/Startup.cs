/*
 * Command-line entry point that either prints usage or uploads journal files from a directory
 * through Transport.Execute. A second running instance with the same process name exits at once.
 * Without /listen the upload runs once; with /listen the loop repeats, sleeping between runs and
 * widening the gap after failures. Any exception, including a missing first argument, prints the
 * details and ends the process with exit code -1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Bribevia.Luminitix.Transport
{
    public static class Startup
    {
        public static void Main(string[] args)
        {
            try
            {
                var argument = args[ 0 ];
                FileInfo process;

                if (argument == "/?" || argument == "/help")
                {
                    process = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);

                    Console.WriteLine(string.Format("Uploads Analytics data.\n\n{0} JournalDirectory [/log]\n\n  JournalDirectory  The directory containing journal .xml files to upload.\n                    Note: Surround paths containing spaces with quotes.\n  /log              Generates diagnostic console output and a\n                    LuminitixTransport.log file (in the same directory)\n                    if the upload process throws an exception.", process.Name));
                }
                else
                {
                    Process currentProcess = Process.GetCurrentProcess();
                    // The count includes this process, so a count above one means another instance
                    // is already running.
                    if (Process.GetProcessesByName(currentProcess.ProcessName).Length > 1)
                    {
                        // If there is more than one process running, then exit we don't want to run multiple processes
                        return;
                    }
                    
                    // Only the directory argument is unquoted; flags are matched anywhere in args
                    // by exact, case-sensitive string equality.
                    string directory = args[0].Trim(new[] { '\"' });
                    DirectoryInfo info = new DirectoryInfo(directory);

                    var keepFiles = (args.Contains("/keepfiles"));
                    var keepAlive = (args.Contains("/listen"));
                    var logging = (args.Contains("/log"));

                    // Track when the upload job last ran
                    DateTime started = DateTime.MinValue;
                    var defaultInterval = 60;
                    var interval = defaultInterval;
                    var maximumFailureInterval = 3600; // 1 hour       

                    do
                    {
                        // Quit if no network is present
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            // The network check runs on every pass, so in listen mode losing the
                            // network ends the process instead of waiting.
                            if (logging)
                            {
                                Console.WriteLine("No network detected, will exit");
                            }
                            
                            return;
                        }
                        
                        // started begins at MinValue, so the first pass always runs; in listen
                        // mode later passes run only once more than interval seconds have passed
                        // since the last run.
                        if (!keepAlive || DateTime.Now.Subtract(started).TotalSeconds > interval)
                        {
                           new Transport();

                            // Execute also returns false when no .xml files are found, so an empty
                            // directory backs off the same way as a failed upload.
                            if (Transport.Execute(info, keepFiles, logging))
                            {
                                // Upload successfull, go back to our default interval
                                interval = defaultInterval;
                            }
                            else
                            {
                                // Upload failed for some reason, back off the upload for a while incrementing by 5 minutes each time, up to 1 hour (default)
                                if (interval > defaultInterval)
                                {
                                    // Backoff trace: the first failure sets 300 s, and later
                                    // failures add 300 each (300, 600, … 3300, 3600); once
                                    // interval reaches 3600 it stays there.
                                    if (interval < maximumFailureInterval)
                                    {
                                        interval = interval + 300; 
                                    }
                                }
                                else
                                {
                                    interval = 300; // 5 minutes
                                }
                            }

                            started = DateTime.Now;
                        }
                        else
                        {
                            // Sleeps a full interval, so on the next pass the elapsed time is past
                            // interval and the upload runs again.
                            Thread.Sleep(1000 * interval);
                        }

                    } while (keepAlive);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(string.Format("An unexpected exception was encountered:\n\n{0}", exception.ToString()));
                Environment.Exit(-1);
            }   
        }
    }
}
