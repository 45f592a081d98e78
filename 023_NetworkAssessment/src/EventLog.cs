/*
 * Models a named event log and its entries, with every entry field kept as a string. An Event
 * counts as the same entry as another when Date, Time and Eventid all match, while an EventLog
 * matches on Name alone. Unlike most lists in this program, Events is not created up front and
 * stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly.
    /// </summary>
    class Event : Diffable
    {
        string type;
        string date;
        string time;
        string source;
        string eventid;
        string message;
        /// <summary>
        /// Held as text, like the other fields, and never parsed here.
        /// </summary>
        string count;

        public string Type
        {
            set { type = value; }
            get { return type; }
        }

        public string Date
        {
            set { date = value; }
            get { return date; }
        }

        public string Time
        {
            set { time = value; }
            get { return time; }
        }

        public string Source
        {
            set { source = value; }
            get { return source; }
        }

        public string Eventid
        {
            set { eventid = value; }
            get { return eventid; }
        }

        public string Message
        {
            set { message = value; }
            get { return message; }
        }

        public string Count
        {
            set { count = value; }
            get { return count; }
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Date", "Time", "Eventid" };
        }

    }

    public class EventLog : Diffable
    {
        string name;
        List<Event> events;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        /// <summary>
        /// Must be internal, because a public property cannot expose the internal Event type.
        /// </summary>
        internal List<Event> Events
        {
            set { events = value; }
            get { return events; }
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Name" };
        }
    }
}
