/*
 * Records a named analytics event with up to ten parameters and start/end times, and serializes
 * the times as millisecond offsets: start relative to SessionStartTime, end relative to start.
 * SessionStartTime itself is not written, so a reader must set it before calling ReadFrom, or the
 * offsets are applied to DateTime.MinValue. Name length and parameter count are clamped by the
 * property setters, which both the constructor and ReadFrom go through.
 */
using System;
using System.Collections.Generic;

namespace Analytics
{
    class TimedEvent : ISessionSink
    {
        private const int MaxEventNameLength = 255;
        private const int MaxEventParamLimit = 10;
        private string _strEvent;
        private List<EventParameter> _params;
        private DateTime _sessionStartTime;
        private DateTime _startTime;
        private DateTime _endTime;
        private bool _isTimedEvent;

        public TimedEvent()
            : this("", false, null)
        {
        }

        public TimedEvent(string eventName, bool isTimedEvent, List<EventParameter> eventParams)
        {
            _sessionStartTime = DateTime.MinValue;
            _startTime = DateTime.Now;
            // An untimed event ends when it starts, so its duration is 0; a timed one keeps
            // EndTime at MinValue until set, and DurationMilliseconds returns 0 meanwhile.
            _endTime = isTimedEvent ? DateTime.MinValue : _startTime;
            EventName = eventName;
            Timed = isTimedEvent;
            Parameters = eventParams ?? new List<EventParameter>();
        }
        public DateTime SessionStartTime{get{return _sessionStartTime;}set{_sessionStartTime = value;}}
        public DateTime StartTime{get{return _startTime;}set{_startTime = value;}}
        public DateTime EndTime{get{return _endTime;}set{_endTime = value;}}
        public string EventName{get{return _strEvent; }

            set{
                // Names over 255 characters are cut to their first 255; null is kept as null.
                _strEvent = value == null || value.Length <= MaxEventNameLength ? value : value.Substring(0, MaxEventNameLength);
            }
        }
        public bool Timed{get { return _isTimedEvent; }set { _isTimedEvent = value; }}
        public long DurationMilliseconds{
            get{
                return (EndTime <= StartTime)? 0: (long)EndTime.Subtract(StartTime).TotalMilliseconds;
            }
        }
        public List<EventParameter> Parameters{
            get{
                return _params;
            }
            set{
                _params = value ?? new List<EventParameter>();
                if (_params.Count > MaxEventParamLimit)
                {
                    // With 13 items, RemoveRange(10, 3) drops the last three, trimming the
                    // caller's own list because the reference is kept.
                    _params.RemoveRange(MaxEventParamLimit, _params.Count - MaxEventParamLimit);
                }
            }
        }
        public void ReadFrom(ErrorReport binaryReader)
        {
            EventName = binaryReader.ReadString();
            Parameters = binaryReader.ReadList<EventParameter>();

            // The stored offset is added in UTC and the result converted back to local time.
            var serverStartTime = SessionStartTime.ToUniversalTime().Add(TimeSpan.FromMilliseconds(binaryReader.ReadLong()));
            StartTime = serverStartTime.ToLocalTime();
            // EndTime is rebuilt from StartTime, so its offset must follow the start offset in the
            // stream.
            EndTime = StartTime.ToUniversalTime().Add(TimeSpan.FromMilliseconds(binaryReader.ReadLong())).ToLocalTime();
        }

        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(EventName);
            binaryWriter.WriteList<EventParameter>(Parameters);
            // Fields must stay in the order ReadFrom reads them.
            binaryWriter.Write((long)StartTime.ToUniversalTime().Subtract(SessionStartTime.ToUniversalTime()).TotalMilliseconds);
            binaryWriter.Write((long)EndTime.ToUniversalTime().Subtract(StartTime.ToUniversalTime()).TotalMilliseconds);
        }
    }
}
