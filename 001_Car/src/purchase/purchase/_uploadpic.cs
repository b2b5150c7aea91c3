/*
 * HTTP handler that stores the first uploaded file of a request as a picture and answers with
 * JSON-RPC style text. Files go into a folder for each month under ../uploads, created when
 * needed. Each file gets a new GUID name plus its original extension, so two uploads with the same
 * file name do not collide.
 */
using System;
using System.IO;
using System.Web;

namespace purchase.purchase
{

    public class _uploadpic : IHttpHandler
    {
        private static readonly string[] PictureExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            SaveFile();
        }

        private void SaveFile()
        {
            // The relative path is mapped to disk from the handler's own location; the same
            // relative path is returned in the reply.
            string path = "../uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            string Name = System.Guid.NewGuid().ToString();


            //创建文件目录
            string mapPath = HttpContext.Current.Server.MapPath(path);
            //文件不存在创建文件
            if (!Directory.Exists(mapPath))
            {
                Directory.CreateDirectory(mapPath);
            }
            //获得要上传的文件
            HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;


            string fileName = Path.GetFileName(uploadFiles[0].FileName);
            string fileExt = Path.GetExtension(uploadFiles[0].FileName);
            // The extension is compared in lower case with the picture list, so "photo.JPG"
            // passes. A missing or other extension gets error code 105, and nothing is saved.
            if (string.IsNullOrEmpty(fileExt) || Array.IndexOf(PictureExtensions, fileExt.ToLowerInvariant()) < 0)
            {
                HttpContext.Current.Response.Write("{\"jsonrpc\" : \"2.0\", \"error\" : {\"code\": 105, \"message\": \"Invalid file type.\"}, \"id\" : \"id\"}");
                return;
            }

            Name = Name + fileExt;

            string savePath = mapPath + Name;
            uploadFiles[0].SaveAs(savePath);

          // The reply carries the original file name as result and the saved relative path as id,
          // both HTML-encoded. For example, result is "a.png" and id is
          // "../uploads/<yyyy-MM>/<guid>.png".
          string  res = "{\"jsonrpc\" : \"2.0\", \"result\" :\"" + HttpContext.Current.Server.HtmlEncode(fileName) + "\", \"id\" : \"" + HttpContext.Current.Server.HtmlEncode(path + Name) + "\"}";
            HttpContext.Current.Response.Write(res);
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }


}
