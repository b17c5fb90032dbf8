/*
 * Sets a timeout, in milliseconds, on each request this WebClient creates; it is 30000, or 30
 * seconds, unless Timeout is changed first.
 */
using System;
using System.Net;

namespace Alnotor.PocketSetup
{
    /// <summary>
    /// A WebClient whose requests time out.
    /// </summary>
    public class WebClientTimeout : WebClient
    {
        public int Timeout { get; set; } = 30000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
