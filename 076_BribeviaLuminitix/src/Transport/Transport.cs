/*
 * Uploads each top-level .xml file in a directory to a WCF file-upload service, then purges
 * journal files older than 30 days. Execute opens one FileUploadClient and checks IsAvailable. For
 * each file it asks IsFileUploadable, then streams the file inside a RemoteFileInfo message whose
 * AccessKey comes from Encrypt. The file stream is wrapped in StreamWithProgress, which counts
 * bytes as they are read. Accepted and rejected files are both deleted unless keepFiles is set,
 * and the returned flag tells the caller whether to keep its normal schedule or back off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Bribevia.Luminitix.Contracts;

namespace Bribevia.Luminitix.Transport
{
    public class Transport
    {
        /// <summary>
        ///   The main method that uploads files from directory to the server.
        /// </summary>
        /// <param name = "directory">Location of the files to upload.</param>
        /// <param name="keepFiles">When true, indicates the uploaded files will not be deleted.</param>
        /// <param name = "log">When true, indicates to log debug and errors information.</param>
        public static bool Execute(DirectoryInfo directory, bool keepFiles, bool log)
        {
            // Stays false unless the service was available and every file was handled without an
            // exception; a missing directory or one with no .xml files also returns false.
            bool success = false;
            if (directory.Exists)
            {
                IEnumerable<FileInfo> files = null;
                // Top-level only: files in subdirectories are neither uploaded nor purged.
                files = directory.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
                if (log)
                {
                    Console.WriteLine(string.Format("Found {0} files in {1} for transport", files.Count(),
                                                    directory.FullName));
                }

                if (files.FirstOrDefault() != null)
                {
                    try
                    {
                        // The parameterless ClientBase constructor takes its endpoint from the
                        // application configuration, and the using block closes the client after
                        // all files are processed.
                        using (var FileUploadClient = new FileUploadClient())
                        {
                            if (FileUploadClient.IsAvailable())
                            {
                                if (log)
                                {
                                    Console.WriteLine("FileUploadClient is available");
                                }
                                
                                foreach (FileInfo fileInfo in files)
                                {
                                    if (log)
                                    {
                                        Console.WriteLine("Starting upload of file: " + fileInfo.FullName);
                                    }
                                                                        
                                    // Asked for each file by name, so the service can decline
                                    // individual files before any bytes are sent.
                                    if (FileUploadClient.IsFileUploadable(fileInfo.Name))
                                    {
                                        // This using owns the FileStream; the wrapper only reads
                                        // through it, so the file is released here, before the
                                        // delete below runs.
                                        using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read))
                                        {
                                            // The access key is the literal label encrypted with
                                            // the second argument as key; it is recomputed for
                                            // each file and comes out the same every time, because
                                            // the key and IV are fixed.
                                            using (RemoteFileInfo uploadRequestInfo = new RemoteFileInfo { FileName = fileInfo.Name, AccessKey = Transport.Encrypt("ApplicationAnalyticsAccessKey", "<ACCESS_KEY_SECRET>") })
                                            using (StreamWithProgress upload = new Transport.StreamWithProgress(stream))
                                            {
                                                // UploadFile reads the message body from this
                                                // wrapper, so each read goes through
                                                // StreamWithProgress.Read.
                                                uploadRequestInfo.FileByteStream = upload;

                                                FileUploadClient.UploadFile(uploadRequestInfo);
                                            }
                                        }

                                        if (log)
                                        {
                                            Console.WriteLine("Upload completed successfully");    
                                        }
                                        
                                        if (!keepFiles)
                                        {
                                            fileInfo.Delete();   
                                        }
                                    }
                                    else
                                    {
                                        if (log)
                                        {
                                            Console.WriteLine("File not uploaded, rejected by server");   
                                        }
                                        
                                        // Rejected files are deleted too, so they are not offered
                                        // again on the next run.
                                        if (!keepFiles)
                                        {
                                            fileInfo.Delete();
                                        }
                                    }
                                }

                                // Reached only when the loop finishes without an exception; an
                                // exception partway through leaves the remaining files for a later
                                // run.
                                success = true;
                            }
                            else
                            {
                                if (log)
                                {
                                    Console.WriteLine("FileUploadClient is not available");    
                                }
                                success = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (log)
                        {
                            // The log sits beside the executable and is replaced on each failure,
                            // so it holds only the latest exception; nothing is written when log
                            // is false.
                            var transportErrorFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LuminitixTransport.log"));
                            if (transportErrorFile.Exists)
                            {
                                transportErrorFile.Delete();
                            }

                            using (StreamWriter sw = transportErrorFile.CreateText())
                            {
                                sw.Write(ex.ToString());
                            }

                            Console.WriteLine(string.Format("An error occured during the upload process, an error log containing more details can be found here: {0}", transportErrorFile.FullName));
                        }
                        
                        success = false;
                    }
                }
                
                // Cleanup old files
                foreach (var fileInfo in directory.GetFiles("*.xml", SearchOption.TopDirectoryOnly).ToList())
                {
                    // Runs whether or not the upload succeeded. It lists the directory again
                    // because uploaded files may already be gone. Files kept by keepFiles or left
                    // after failures are removed once their creation time is more than 30 days
                    // old.
                    if (DateTime.Now.Subtract(fileInfo.CreationTime).TotalDays > 30)
                    {
                        fileInfo.Delete(); 
                    }
                }
            }
            else if (log)
            {
                Console.WriteLine(directory.FullName + " does not exist");
            }

            return success;
        }

        /// <summary>
        /// Hashes the key's UTF-16 bytes with MD5 and uses the 16-byte result as both key and IV
        /// for RijndaelManaged, which uses its default 128-bit block, CBC mode and PKCS7 padding.
        /// The text is written as UTF-8, and the ciphertext is returned as Base64. For example, the
        /// 29-character label pads to 32 bytes, which gives 44 Base64 characters. Equal inputs
        /// always give equal output.
        /// </summary>
        static String Encrypt(String text, String key)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var tdesKey = md5.ComputeHash(Encoding.Unicode.GetBytes(key));
                var tdesIV = md5.ComputeHash(Encoding.Unicode.GetBytes(key));
                using (var tdes = new RijndaelManaged())
                {
                    using (var outputStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(outputStream, tdes.CreateEncryptor(tdesKey, tdesIV), CryptoStreamMode.Write))
                        {
                            using (var writer = new StreamWriter(cryptoStream))
                            {
                                writer.Write(text);
                                // Closing the writer flushes it and closes the CryptoStream, which
                                // writes the final padded block; the explicit close below then has
                                // nothing left to add.
                                writer.Close();
                            }
                            cryptoStream.Close();
                        }
                        // ToArray still works after the CryptoStream has closed the MemoryStream.
                        return Convert.ToBase64String(outputStream.ToArray());
                    }
                }
            }
        }
        
        /// <summary>
        /// Read-only, forward-only Stream over a FileStream that counts the bytes read and raises
        /// ProgressChanged after each read; seeking, writing and Length throw.
        /// </summary>
        class StreamWithProgress : Stream
        {
            private readonly FileStream _FileStream;
            private readonly long _Length;

            public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
            
            public class ProgressChangedEventArgs : EventArgs
            {
                public long BytesRead;
                public long Length;

                public ProgressChangedEventArgs(long BytesRead, long Length)
                {
                    this.BytesRead = BytesRead;
                    this.Length = Length;
                }
            }

            private long bytesRead;
 
            public StreamWithProgress(FileStream file)
            {
                _FileStream = file;
                _Length = file.Length;
 
                bytesRead = 0;

                if (ProgressChanged != null)
                {
                    ProgressChanged(this, new ProgressChangedEventArgs(bytesRead, _Length));
                }
            }

            /// <summary>
            /// Gives the fraction read so far: 512 of 2048 bytes gives 0.25; for an empty file it
            /// is 0/0, which is NaN in double arithmetic.
            /// </summary>
            public double GetProgress()
            {
                return Convert.ToDouble(bytesRead) / _FileStream.Length;
            }
 
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override void Flush() { }
            public override long Length { get { throw new Exception("The method or operation is not implemented."); } }

 
            public override long Position
            {
                // Position is the running byte count, not a seekable offset.
                get { return bytesRead; }
                set { throw new Exception("The method or operation is not implemented."); }
            }

            /// <summary>
            /// Passes the read straight to the file; at end of file the result is 0, so bytesRead
            /// stops growing and the last event repeats the final total.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                var result = _FileStream.Read(buffer, offset, count);
                bytesRead += result;

                if (ProgressChanged != null)
                {
                    ProgressChanged(this, new ProgressChangedEventArgs(bytesRead, _Length));
                }

                return result;
            }
 
            public override long Seek(long offset, SeekOrigin origin) { throw new Exception("The method or operation is not implemented."); }

            public override void SetLength(long value) { throw new Exception("The method or operation is not implemented."); }

            public override void Write(byte[] buffer, int offset, int count) { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// A subclass of ClientBase that implements our RPC service contract using some .NET WCF magic.
        /// </summary>
        public class FileUploadClient : System.ServiceModel.ClientBase<IFileUpload>, IFileUpload
        {
            /// <summary>
            /// Each of the three members forwards to the channel that ClientBase builds for
            /// IFileUpload, so faults from the service surface here as exceptions.
            /// </summary>
            public void UploadFile(RemoteFileInfo remoteFileInfo)
            {
                base.Channel.UploadFile(remoteFileInfo);
            }

            public bool IsAvailable()
            {
                return base.Channel.IsAvailable();
            }

            public bool IsFileUploadable(string fileName)
            {
                return base.Channel.IsFileUploadable(fileName);
            }
        }
    }
}
