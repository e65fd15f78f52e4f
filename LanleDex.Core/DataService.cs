/*
 * Uploads a photo stream to a fixed endpoint as a multipart PUT and reports success as a boolean
 * that is true only on HTTP 200.
 */
using System;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace LanleDex.Core
{
	public class DataService
	{

		public static string UPLOAD_PHOTO_SERVICE = "https://wsq.photo-submit.example/submit-photo/resources/photo";

		public static async Task<Boolean> FileUpload( Stream stream)
		{
			try
			{
				HttpResponseMessage response = null;
				try
				{
					using (var client = new HttpClient())
					{
						if (stream != null)
						{
							// The form's type and boundary go on the content; request headers can't hold them.
							var content = new MultipartFormDataContent { { new StreamContent(stream), "file" } };
							response = await client.PutAsync(UPLOAD_PHOTO_SERVICE, content);
						} 
					} 
				}
				catch (Exception ex) 
				{
					Console.WriteLine(ex.ToString ());
				}

				// The response stays null when the stream is null or the request threw; reading
				// StatusCode then throws, and the outer catch returns false.
				return response.StatusCode == HttpStatusCode.OK;
			}
			catch ( System.Exception )
			{
				return false;
			}
		}


	}
}
