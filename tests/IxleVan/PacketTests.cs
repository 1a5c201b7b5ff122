/*
 * Tests the IxleVan packet classes. They build event and action packets and write them with toXML,
 * in the adapter layout below version 2.2 and the connector layout from 2.2 up. They parse XML
 * back with fromstring and compare the result as one pipe-joined string. They also cover
 * action-to-event and action-to-result conversions, the exception text of each parse error, and
 * culture-independent version numbers. Small helpers turn the library's non-generic iterators into
 * arrays so that LINQ can be used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using IxleVan.WelroLiaPacket;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>IxleVan packets: writing both layouts, parsing them back, conversions, parse errors.</summary>
    public class PacketTests
    {
        /// <summary>
        /// Builds an event with stream s1, workflow wf1 and one object holding four fields of four
        /// types, added in the order that Typed expects.
        /// </summary>
        internal static EventPacket Event(float v)
        {
            var ep = new EventPacket("Login", "web", v);
            ep.setStreamID("s1");
            ep.setWorkflow("wf1");
            var o = new EventPacketObject("customer", v);
            o.addField("name", "Ann", "String");
            o.addField("age", "42", "Integer");
            o.addField("vip", "true", "Boolean");
            o.addField("seen", "2024-05-01T10:00:00", "DateTime");
            ep.addEventObject(o);
            return ep;
        }

        /// <summary>
        /// Drains a non-generic enumerator with a cast. An element of another type throws
        /// InvalidCastException and fails the test.
        /// </summary>
        static T[] All<T>(IEnumerator e) { var l = new List<T>(); while (e.MoveNext()) l.Add((T)e.Current); return l.ToArray(); }

        /// <summary>
        /// Single throws unless the packet holds exactly one object, so every caller also checks
        /// that count.
        /// </summary>
        static MessagePacketObject Obj(MessagePacket p) => All<MessagePacketObject>(p.getMessagePacketObjectIterator()).Single();

        /// <summary>
        /// Flattens fields as "Type:name=value" joined by ";". For example, an empty String field
        /// named note gives "String:note=".
        /// </summary>
        static string Fields(MessagePacketObject o) =>
            string.Join(";", All<PacketField>(o.getFieldIterator()).Select(f => f.getTypeAsString() + ":" + f.getName() + "=" + f.getValue()));

        /// <summary>
        /// The expected field XML puts the type attribute before name and keeps the order in which
        /// the fields were added.
        /// </summary>
        const string Typed = "<field type=\"String\" name=\"name\">Ann</field><field type=\"Integer\" name=\"age\">42</field>" +
            "<field type=\"Boolean\" name=\"vip\">true</field><field type=\"DateTime\" name=\"seen\">2024-05-01T10:00:00</field>";

        // Below 2.2: adapter/event/event-object with type and touchpoint; 2.2 itself already takes the connector layout.
        [Theory]
        [InlineData(2.1f, "<adapter type=\"Event\" name=\"A1\" version=\"2.1\"><event touchpoint=\"web\" name=\"Login\"><event-object name=\"customer\">")]
        [InlineData(2.2f, "<connector name=\"A1\" version=\"2.2\"><connector-bundle type=\"Event\" stream=\"s1\" workflow=\"wf1\" name=\"Login\"><connector-object name=\"customer\">")]
        public void EventPacket_IsWrittenInTheLayoutOfItsVersion(float v, string head)
        {
            string xml = new Packet("A1", Event(v), v).toXML();
            Assert.StartsWith(head + Typed, xml);
            // The tail must hold the system text, a timestamp with a numeric UTC offset and a
            // non-empty loginfo, then the closing tag of the chosen layout.
            Assert.Matches(@"</(event|connector-bundle)><system>welrolia\.example</system><timestamp>\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d[+-]\d\d:\d\d</timestamp><loginfo>[^<]+</loginfo></(adapter|connector)>$", xml);
        }

        // The type comes from the adapter's attribute (legacy) or from the connector-bundle (2.2+, no stream written when blank).
        [Theory]
        [InlineData(2.1f, "<adapter type=\"Action\" name=\"Welrolia DI\" version=\"2.1\"><action touchpoint=\"tp\" name=\"Reboot\"><action-object name=\"host\">")]
        [InlineData(3f, "<connector name=\"Welrolia DI\" version=\"3\"><connector-bundle type=\"Action\" name=\"Reboot\"><connector-object name=\"host\">")]
        public void ActionPacket_IsWrittenAndParsedBack(float v, string head)
        {
            var ap = new ActionPacket("Reboot", "tp", v);
            var o = new ActionPacketObject("host", v);
            o.addField("id", "7", "Integer");
            ap.addActionObject(o);
            // No adapter name is passed here, yet the expected head still carries one, so the
            // packet supplies it.
            string xml = new Packet(ap, v).toXML();
            Assert.StartsWith(head + "<field type=\"Integer\" name=\"id\">7</field>", xml);
            var p = new Packet();
            p.fromstring(xml);
            var back = All<ActionPacket>(p.getMessagePacketIterator()).Single();
            // getType must come out as "Action" whether it was read from the adapter attribute
            // (2.1) or from the connector-bundle (3).
            Assert.Equal("Action|Reboot|Integer:id=7", string.Join("|", p.getType(), back.getName(), Fields(Obj(back))));
        }

        // Legacy event (type matched case-insensitively, placeholder timestamp), 2.2+ result bundle (read as an
        // EventPacket), and version 1 (the event element itself is the object, touchpoint = adapter name, no header texts).
        [Theory]
        [InlineData("<adapter name='A1' version='2.0' type='event'><event touchpoint='web' name='Login'><event-object name='c'><field type='integer' name='age'>42</field><field type='String' name='note'/></event-object></event><system>sys</system><timestamp>$TIME_STAMP$</timestamp><loginfo>log</loginfo></adapter>",
            "A1|event|sys|log|min|Login||web|||c|Integer:age=42;String:note=")]
        [InlineData("<connector name='A1' version='3.0'><connector-bundle type='Result' stream='s1' workflow='wf1' name='Login'><connector-object name='c'><field type='integer' name='age'>42</field><field type='String' name='note'/></connector-object></connector-bundle><system>sys</system><timestamp>2024-05-01T10:00:00+00:00</timestamp><loginfo>log</loginfo></connector>",
            "A1|Result|sys|log|2024-05-01T10:00:00|Login|Result||s1|wf1|c|Integer:age=42;String:note=")]
        [InlineData("<adapter name='A1' version='1' type='Event'><event name='Login'><field type='String' name='k'>v</field></event></adapter>",
            "A1|Event|-|-|min|Login||A1|||Login|String:k=v")]
        public void Packet_fromstring_ReadsHeaderEventsObjectsAndFields(string xml, string expected)
        {
            var p = new Packet();
            p.fromstring(xml);
            var e = All<EventPacket>(p.getMessagePacketIterator()).Single();
            var o = Obj(e);
            // A missing or placeholder timestamp reads as DateTime.MinValue, shown as "min". Other
            // timestamps go to UTC in "s" form, so the offset in the XML does not change the
            // expected text.
            string ts = p.getTimestamp() == DateTime.MinValue ? "min" : p.getTimestamp().ToUniversalTime().ToString("s");
            // Empty segments in the expected string are blank values. For example, a legacy event
            // has no stream or workflow, and a version-1 event has no type; missing system and
            // loginfo read as "-".
            Assert.Equal(expected, string.Join("|", p.getName(), p.getType(), p.getSystem(), p.getLoginfo(), ts,
                e.getName(), e.getType(), e.getTouchpoint(), e.getStreamID(), e.getWorkflow(), o.getName(), Fields(o)));
        }

        /// <summary>
        /// Assert.Throws needs exactly System.Exception, and the message must begin with a fixed
        /// prefix followed by the whole input.
        /// </summary>
        [Theory]
        [InlineData("<connector name='A1'", null)]
        [InlineData("<packet name='A1'/>", "Invalid format")]
        [InlineData("<connector name='A1' version='3.0' type='Event'/>", "No events in packet")]
        [InlineData("<connector name='A1' version='3.0' type='Action'/>", "No actions in packet")]
        [InlineData("<connector name='A1' version='3.0'><connector-bundle name='x'/></connector>", "Unable to determine packet type")]
        [InlineData("<connector name='A1' version='3.0' type='Event'><timestamp>not a date</timestamp></connector>", "Invalid Date format")]
        [InlineData("<adapter name='A1' version='2.0' type='Event'><event name='e'><event-object name='o'><field type='Integer' name='n'/></event-object></event></adapter>", "no value specified for non-string field")]
        public void Packet_fromstring_RejectsBadPackets(string xml, string why)
        {
            var ex = Assert.Throws<Exception>(() => new Packet().fromstring(xml));
            Assert.StartsWith("JMSServiceEvent: Error parsing event: " + xml, ex.Message);
            // A null reason marks unparseable XML, which must be wrapped with the XmlException as
            // the inner exception.
            if (why == null) Assert.IsType<XmlException>(ex.InnerException);
            else Assert.Contains(why, ex.Message);
        }

        // Unknown field types become Unspecified; type names match case-insensitively.
        [Fact]
        public void ActionObject_ReadsUnknownTypesAsUnspecified()
        {
            // getXmlDocument parses the text. The ActionPacket is then built from the root element
            // at version 3, so it reads connector-object children.
            var doc = Packet.getXmlDocument("<connector-bundle name='a'><connector-object name='o'><field type='Gadget' name='u'/><field type='BOOLEAN' name='b'>false</field></connector-object></connector-bundle>");
            Assert.Equal("Unspecified:u=;Boolean:b=false", Fields(Obj(new ActionPacket(doc.DocumentElement, 3f))));
        }

        // No type attribute: 2.0 layout (event-object); any type: Packet.defaultVersion and connector-object.
        [Theory]
        [InlineData("<event name='Login' touchpoint='web'><event-object name='c'><field type='String' name='k'>v</field></event-object></event>", 2f)]
        [InlineData("<connector-bundle type='Event' name='Login' stream='s1'><connector-object name='c'><field type='String' name='k'>v</field></connector-object></connector-bundle>", 3f)]
        public void EventPacket_FromString_InfersVersionFromType(string xml, float version)
        {
            // This EventPacket constructor takes XML text and works out the version itself.
            var e = new EventPacket(xml);
            Assert.Equal(version, e.getVersion());
            Assert.Equal("Login|String:k=v", e.getName() + "|" + Fields(Obj(e)));
        }

        [Fact]
        public void EventPacket_FromString_RejectsBadXml()
        {
            // A bad event string gets its own message prefix, distinct from the one Packet uses.
            var ex = Assert.Throws<Exception>(() => new EventPacket("<event name='x'"));
            Assert.StartsWith("EventPacket: Error parsing event packet: <event name='x'", ex.Message);
        }

        // Conversions go through the XML; a result keeps objects but not stream/workflow.
        [Fact]
        public void Conversions_KeepNameObjectsAndFields()
        {
            var ap = new ActionPacket("Reboot", "tp", 3f);
            ap.setStreamID("s1");
            var o = new ActionPacketObject("host", 3f);
            o.addField("id", "7", "Integer");
            ap.addActionObject(o);
            // The converted event reports the lowercase type "event" and keeps the action's stream
            // ID.
            var ev = ap.convertToEvent();
            Assert.Equal("event|Reboot|s1|host|Integer:id=7", string.Join("|", ev.getType(), ev.getName(), ev.getStreamID(), Obj(ev).getName(), Fields(Obj(ev))));
            var res = ap.convertToResult();
            Assert.Equal("result", res.getType());
            // The result drops the stream ID set above, so its bundle has only type and name.
            Assert.Equal("<connector-bundle type=\"Result\" name=\"Reboot\"><connector-object name=\"host\"><field type=\"Integer\" name=\"id\">7</field></connector-object></connector-bundle>", res.toXML());
            // An event with stream and workflow converts too; its typed fields must survive
            // unchanged.
            var res2 = Event(3f).convertToResult();
            Assert.Equal("result|Login|customer", string.Join("|", res2.getType(), res2.getName(), Obj(res2).getName()));
            Assert.Contains(Typed, res2.toXML());

            // Below 2.2 the action's objects are action-object elements; both conversions keep them.
            var legacy = new ActionPacket("Reboot", "tp", 2.1f);
            var lo = new ActionPacketObject("host", 2.1f);
            lo.addField("id", "7", "Integer");
            legacy.addActionObject(lo);
            // Each conversion is called twice, so each call builds a new packet from the same
            // legacy action.
            Assert.Equal("host|Integer:id=7", Obj(legacy.convertToEvent()).getName() + "|" + Fields(Obj(legacy.convertToEvent())));
            Assert.Equal("host|Integer:id=7", Obj(legacy.convertToResult()).getName() + "|" + Fields(Obj(legacy.convertToResult())));
        }

        // The version is written and read with a point whatever the thread's culture.
        [Fact]
        public void Version_IsWrittenAndReadTheSameUnderACommaDecimalCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE the decimal separator is a comma, so 2.2 would turn into "2,2" if the
            // version were formatted or parsed with the thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string xml = new Packet("A1", Event(2.2f), 2.2f).toXML();
                Assert.StartsWith("<connector name=\"A1\" version=\"2.2\"><connector-bundle", xml);
                var p = new Packet();
                p.fromstring(xml);
                // The version must read back as exactly 2.2 even though it was written under the
                // comma culture.
                Assert.Equal(2.2f, p.getVersionAsFloat());
                Assert.Equal("customer", Obj(All<EventPacket>(p.getMessagePacketIterator()).Single()).getName());
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
