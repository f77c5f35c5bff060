/*
 * Builds the detail dictionary sent with a settings update state. Every instance gets a group
 * entry: either Info, carrying exception messages, or Conflict, carrying a config and an overwrite
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class UpdateStateContext : Dictionary<string, object>
	{
		private enum ErrorGroup
		{
			Info,
			Conflict
		}

		private UpdateStateContext(ErrorGroup group)
		{
			this["group"] = group.ToString();
		}

		public static UpdateStateContext FromException(Exception exception)
		{
			switch (exception)
			{
				// An AggregateException lists every inner message. For example, two inner errors
				// "a" and "b" give group Info and messages ["a","b"].
				case AggregateException aggregateException:
					return new UpdateStateContext(ErrorGroup.Info)
					{
						["messages"] = aggregateException.InnerExceptions.Select(ex => ex.Message).ToArray()
					};
				case null:
					return null;
				default:
					return new UpdateStateContext(ErrorGroup.Info)
					{
						["messages"] = new[] {exception.Message}
					};
			}
		}

		public static UpdateStateContext Conflict(object config, string fingerprint)
		{
			return new UpdateStateContext(ErrorGroup.Conflict)
			{
				["config"] = config,
				["overwriteToken"] = fingerprint
			};
		}
	}
}
