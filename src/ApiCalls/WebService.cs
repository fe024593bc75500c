/*
 * Sends JSON requests with HttpWebRequest and turns each reply into a FatResponse that holds the
 * status, the body text and any error messages. Subscribe serializes an email and first name and
 * posts them to the list members URL from Settings. GetWeeklySchedules builds a schedule URL from
 * the diet API base and a code, then deserializes the reply into a list. Both go through Get or
 * Post. These add a Basic Authorization header only for https addresses and, on a WebException,
 * still read the error body when the server sent one.
 */
using System;
using System.Text;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using xBrainLab.Security.Cryptography;

using Newtonsoft.Json;
using ZenvoTro.Helpers;
using ZenvoTro.Model;

namespace ZenvoTro.ApiCalls
{
	public class WebService
	{
		/// <summary>
		/// Returns true only when the post comes back 200 OK with a non-empty body, so any other
		/// status, a 201 included, gives false, as does a failed request.
		/// </summary>
		public async Task<bool> Subscribe(string email, string firstName )
		{
			string uri = Settings.MailchimpListMembersUrl;
			string json = JsonConvert.SerializeObject(new { email_address = email, status = "subscribed", merge_fields = new { FNAME = firstName } });
			var response = await Post(uri, json);
			if (response.Status == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
				return true;
			else
				return false;
		}


		public async Task<List<WeeklySchedule>> GetWeeklySchedules(string code)
		{
			List<WeeklySchedule> schedule = new List<WeeklySchedule>();
			string tblSchedule = "WeeklySchedule"; 
			// For a code of A1 the request goes to the diet API base followed by
			// /WeeklySchedule/A1.
			string uri = string.Format("{0}/{1}/{2}", Settings.DietSiteApiBase, tblSchedule, code);
			FatResponse response = await Get(uri);
			// An error reply or an empty body leaves the empty list created above as the result.
			if (!response.HasError  && response.Content != null)
			{
				if (response.Content.Length > 0)
				{
					schedule = JsonConvert.DeserializeObject<List<WeeklySchedule>>(response.Content);
				}
			}
			return schedule;
		}

		async Task<FatResponse> Get (string url)
		{
			FatResponse response = new FatResponse ();

			var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
			request.ContentType = "application/json";
			request.Method = "GET";
			if (IsHttps(request.RequestUri))
				request.Headers["Authorization"] = "Basic " + CreateCredientials();
			try
			{
				// FromAsync wraps the Begin/End pair so the response can be awaited. Non-success
				// statuses surface as a WebException and are handled in the catch block.
				using (var httpResponse = (HttpWebResponse)await Task<WebResponse>.Factory.FromAsync(request.BeginGetResponse, request.EndGetResponse, null))
				{
					response.Status = httpResponse.StatusCode;

					var httpResponseStream = httpResponse.GetResponseStream();
					using (var reader = new StreamReader(httpResponseStream))
					{
						response.Content = await reader.ReadToEndAsync();
					}
				}
			}
			catch (WebException webException)
			{
				response.HasError = true;
				response.Errors.Add(webException.Message);
				// A null Response means no reply arrived at all, so BadRequest is set as the
				// status, with the error message already recorded.
				if (webException.Response != null)
				{
					using (var httpResponse = (HttpWebResponse) webException.Response)
					{
						response.Status = httpResponse.StatusCode;

						var httpResponseStream = webException.Response.GetResponseStream();
						using (var reader = new StreamReader(httpResponseStream))
						{
							response.Content = await reader.ReadToEndAsync();
						}
					}
				}
				else
				{
					response.Status = HttpStatusCode.BadRequest;
					return response;
				}

			}
			return response;
		}
	

		public async Task<FatResponse> Post (string url, string data)
		{
			FatResponse response = new FatResponse ();

			var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
			request.ContentType = "application/json";
			request.Method = "POST";
			if (IsHttps (request.RequestUri))
				request.Headers ["Authorization"] = "Basic " + CreateCredientials ();

			try {
				// The body is written and its stream closed before the response is requested,
				// which HttpWebRequest requires.
				using (var requestStream = await Task<Stream>.Factory.FromAsync (request.BeginGetRequestStream, 
					                           request.EndGetRequestStream, null)) {
					// Encoded as UTF-8 to match the JSON content type set above.
					var bytes = Encoding.UTF8.GetBytes (data);
					await requestStream.WriteAsync (bytes, 0, bytes.Length);
				}

				var httpResponse = (HttpWebResponse)await Task<WebResponse>.Factory.FromAsync(request.BeginGetResponse, 
					request.EndGetResponse, null);
				response.Status = httpResponse.StatusCode;

				var httpResponseStream = httpResponse.GetResponseStream();
				using (var reader = new StreamReader(httpResponseStream))
				{
					response.Content = await reader.ReadToEndAsync();
				}

			} catch (WebException webException) {
				response.HasError = true;
				response.Errors.Add (webException.Message);
				if (webException.Response != null) {
					var httpResponse = (HttpWebResponse)webException.Response;
					response.Status = httpResponse.StatusCode;

					var httpResponseStream = webException.Response.GetResponseStream ();
					using (var reader = new StreamReader (httpResponseStream)) {
						response.Content = await reader.ReadToEndAsync ();
					}
				} else {
					response.Status = HttpStatusCode.BadRequest;
					return response;
				}

			}
			return response;
		}

		static bool IsHttps(Uri uri)
		{
			// A null uri yields false rather than throwing.
			return uri != null && string.Equals(uri.Scheme, "https", StringComparison.OrdinalIgnoreCase);
		}

		string CalculateMD5Hash(string input)
		{
			return  MD5.GetHashString(input);
		}

		string CreateCredientials()
		{
			string apiKey = "YOUR_MAILCHIMP_API_KEY";
			string id = "YOUR_API_USER";
			// Joins id and key as id:key and Base64-encodes the UTF-8 bytes, the form that Basic
			// authentication expects.
			string appEmailPassword = String.Format ("{0}:{1}", id, apiKey);
			return Convert.ToBase64String (Encoding.UTF8.GetBytes(appEmailPassword));
		}
	}
}
