/*
 * Moves the bytes of mobile packages over plain HTTP: a GET streams a built .data file to the
 * client, and a POST writes request bytes into an upload's .data file. The request's id parameter
 * picks the file, and its .metadata file must already exist with a FileType that matches the verb,
 * Download for GET and Upload for POST. Both directions accept an optional start offset so an
 * interrupted transfer can resume partway. Errors are reported as HTTP status codes, and no
 * exception leaves ProcessRequest.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;

namespace GARRALIA.FieldServer.Web.Services.Mobile
{
    public class FileStream : IHttpHandler
    {
        private String FileId
        {
            get
            {
                // Params looks in the query string, form, cookies and server variables, and every
                // path below is rebuilt from this value on each access.
                return HttpContext.Current.Request.Params["id"];
            }
        }

        private String MetadataFilePath
        {
            get
            {
                return FileMetadata.GetMetadataFilePath( ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, FileId );
            }
        }

        private String DataFilePath
        {
            get
            {
                return FileMetadata.GetFilePath( ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, FileId );
            }
        }

        /// <summary>
        /// Returning true lets ASP.NET reuse one instance across requests. The instance holds no
        /// fields, since the id and paths are read from HttpContext.Current on each access.
        /// </summary>
        public Boolean IsReusable 
        {
            get { return true; }
        }

        /// <summary>
        /// Processes the HTTP request
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                // Check passed id
                if (string.IsNullOrWhiteSpace(FileId))
                {
                    // A missing id gets 401 with sub-status 100. The SubStatusCode setter can
                    // throw NotSupportedException on hosts without sub-status support, and that is
                    // ignored so the status code still stands.
                    context.Response.StatusCode = 401;
                    try { context.Response.SubStatusCode = 100; }
                    catch (NotSupportedException) { }
                    context.Response.StatusDescription = "No file ID specified";
                    return;
                }
                // An id with no .metadata file, including one already released, is refused with
                // sub-status 101. An id with characters not allowed in file names throws here
                // instead, and the outer catch answers 500.
                if (!File.Exists(MetadataFilePath))
                {
                    context.Response.StatusCode = 401;
                    try { context.Response.SubStatusCode = 101; }
                    catch (NotSupportedException) { }
                    context.Response.StatusDescription = "File ID invalid";
                    return;
                }

                // Loading the metadata gives the FileType that must match the HTTP verb.
                FileMetadata metadata = FileMetadata.Load(ApplicationVariables.MidaLiaWebServerConfig.MobileDataCache, FileId);

                // Check request type matches
                switch (context.Request.RequestType.ToUpper())
                {
                    // A GET is allowed only for a package built for download.
                    case "GET":
                        if (metadata.FileType != FileType.Download)
                        {
                            context.Response.StatusCode = 401;
                            context.Response.SubStatusCode = 102;
                            context.Response.StatusDescription = "Incorrect file type";
                            return;
                        }
                        ProcessGet(context);
                        break;
                    // A POST is allowed only for an id authorized for upload. Verbs other than GET
                    // and POST match no case, and the response is left untouched.
                    case "POST":
                        if (metadata.FileType != FileType.Upload)
                        {
                            context.Response.StatusCode = 401;
                            context.Response.SubStatusCode = 102;
                            context.Response.StatusDescription = "Incorrect file type";
                            return;
                        }
                        ProcessPut(context);
                        break;
                }
            }
            catch (Exception e)
            {
                // Logs the exception together with every request parameter, then answers 500.
                Util.Logger.LogError("Exception processing MobileFileStream. \r\n\r\nException: " + e.ToString() + "\r\n\r\nArgs: " + Util.Class.GetPropertiesAndMembersAsStrings( context.Request.Params ) );
                context.Response.StatusCode = 500;
            }
        }

        private void ProcessGet(HttpContext context)
        {
            // Check for start param (for resuming)
            int start = 0;
            if( !string.IsNullOrEmpty(context.Request.Params["start"]) ){
                // Int32.Parse throws on a start value that is not a number, and ProcessRequest
                // turns that into a 500.
                start = Int32.Parse(context.Request.Params["start"]);
            }

            // Turn off buffering (use chunking instead)
            context.Response.Buffer = false;
            // With output buffering off, each BinaryWrite goes out as it is written instead of the
            // whole file being held in memory.
            context.Response.BufferOutput = false;
            context.Response.Cache.SetExpires(DateTime.Now);
            context.Response.ContentType = "application/x-zip-compressed";

            using (Stream fin = new System.IO.FileStream(DataFilePath, FileMode.Open, FileAccess.Read))
            {
                if (start > 0)
                {
                    // Resuming skips the first start bytes. For example, a 10000-byte file with
                    // start=4096 sends the last 5904 bytes, and Content-Length says 5904.
                    fin.Seek(start, SeekOrigin.Begin);
                }

                // Calculated size to be expected
                context.Response.AddHeader("Content-Length", (fin.Length - start).ToString());

                // Copy file by 4kb chunks.
                byte[] buffer = new byte[0x1000]; // Read in chunks of 4kb
                int bytesRead = 0;
                // Keeps reading until Read returns 0 at the end of the file.
                while ((bytesRead = fin.Read(buffer, 0, 0x1000)) > 0)
                {
                    // Send data to browser
                    if (bytesRead == 0x1000)
                    {
                        context.Response.BinaryWrite(buffer);
                    }
                    else
                    {
                        // A short final read sends only its bytesRead bytes, so stale bytes left
                        // in the buffer from the previous chunk are not sent.
                        context.Response.BinaryWrite(buffer.Take(bytesRead).ToArray());
                    }
                }

                // Flush and we are done.
                context.Response.Flush();
            }
        }

        private void ProcessPut(HttpContext context)
        {
            // Check for start param (for resuming)
            int start = 0;
            if (!string.IsNullOrEmpty(context.Request.Params["start"]))
            {
                // start is where the first received byte is written. Without it, writing begins at
                // offset 0 and overwrites the file from the beginning.
                start = Int32.Parse(context.Request.Params["start"]);
            }

            // Read by 60kb chunks
            byte[] buffer = new byte[0xF000];
            int bytesRead = 0;
            // The request body is consumed in 61440-byte reads. Each read reopens the .data file,
            // which is created by the first write.
            while ((bytesRead = context.Request.InputStream.Read(buffer, 0, 0xF000)) > 0)
            {
                using (Stream fout = new System.IO.FileStream(DataFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // A start past the current end of the file is refused with 416. For example, a
                    // 61440-byte file accepts start up to 61440 but not 61441.
                    if (start > fout.Length)
                    {
                        context.Response.StatusCode = 416;
                        context.Response.StatusDescription = "Specified position past end of file.";
                        return;
                    }
                    if (start > 0)
                    {
                        // The file is opened without truncation, so bytes beyond the range written
                        // here keep their earlier values.
                        fout.Seek(start, SeekOrigin.Begin);
                    }
                    fout.Write(buffer, 0, bytesRead);
                    fout.Flush();

                    // Advancing start by the bytes just written places the next chunk directly
                    // after this one, and keeps start no larger than the file length for the 416
                    // check.
                    start += bytesRead;
                }
            }
        }
    }
}
