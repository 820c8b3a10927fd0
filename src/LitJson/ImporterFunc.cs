/*
 * Importer callbacks that turn an input into a value: an untyped form with the default internal
 * access, and a public TJson-to-TValue form.
 */
using System;

namespace LitJson
{
	delegate object ImporterFunc (Object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
