/*
 * Add writes at _next and advances it modulo the buffer size, overwriting the oldest entry once
 * the buffer is full; _count grows to the buffer size and stays there, and GetEntries steps back
 * _count slots from _next to read them in order.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A ring buffer of the latest trace entries (time, category, message): what the game did just before an error.
/// </summary>
public class TraceLog
{
    public enum JellyLogCategory
    {
        Main,
        Network,
        Gameplay,
        Popups
    }

    public struct Entry
    {
        public DateTime Time;
        public string Category;
        public string Message;

        public override string ToString()
        {
            return string.Format("[{0:HH:mm:ss.fff}][{1}] {2}", Time, Category, Message);
        }
    }

    private readonly Entry[] _entries;
    private int _next;
    private int _count;

    public TraceLog(int size)
    {
        // A size below one still gets one slot, so the modulo never divides by zero.
        _entries = new Entry[Math.Max(1, size)];
    }

    public int Count
    {
        get { return _count; }
    }

    public void Add(string message, string category)
    {
        _entries[_next] = new Entry { Time = DateTime.Now, Category = category, Message = message };
        _next = (_next + 1) % _entries.Length;
        if (_count < _entries.Length)
        {
            _count++;
        }
    }

    /// <summary>
    /// The kept entries, oldest first.
    /// </summary>
    public List<Entry> GetEntries()
    {
        var entries = new List<Entry>(_count);
        // Adding the length keeps the index non-negative: with size 4, _next 1 and _count 4, first
        // is (1 - 4 + 4) % 4 = 1, the oldest slot.
        int first = (_next - _count + _entries.Length) % _entries.Length;
        for (int i = 0; i < _count; i++)
        {
            entries.Add(_entries[(first + i) % _entries.Length]);
        }
        return entries;
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        foreach (Entry entry in GetEntries())
        {
            builder.AppendLine(entry.ToString());
        }
        return builder.ToString();
    }
}
