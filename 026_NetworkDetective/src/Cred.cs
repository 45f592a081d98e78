/*
 * Plain holder for a user name and password, both defaulting to empty.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace NetworkDetective
{
    public class Cred
    {
        public String user = "";
        public String pwd = "";
    } 
}
