/*
 * Carries the outcome of an API call: body text, HTTP status, an error flag and error messages,
 * with the list starting empty.
 */
using System.Net;
using System.Collections.Generic;

namespace ZenvoTro.ApiCalls
{
    public class FatResponse
    {
        public FatResponse()
        {
            Errors = new List<string>(); // init to avoid nulls
        }

        public string Content { get; set; }

        public HttpStatusCode Status { get; set; }

        public bool HasError { get; set; }

        public List<string> Errors { get; set; }
    }
}
