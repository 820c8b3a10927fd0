/*
 * Public parameterless delegate that returns an object.
 */
using System.ComponentModel.Design;

namespace Newtonsoft.Json.Utilities
{
	public delegate object D1();
}
