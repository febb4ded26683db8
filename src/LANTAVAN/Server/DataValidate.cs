/*
 * Exposes a public constructor and a static Check method, both with empty bodies.
 */
using BraleTix.Net;
using UnityEngine;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;

namespace LANTAVAN.Server
{
	public class DataValidate
	{
		public DataValidate (){}

        public static void Check()
        {
           
        }
	}
}
