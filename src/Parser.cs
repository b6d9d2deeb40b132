/*
 * Turns combat log lines into rows of the ParseResults DataSet, one line per ParseLine call. Each
 * line's epoch-second stamp is checked against the Start–Finish window. Its text is then tried
 * against patterns loaded from resources, in load order, and the first pattern that matches claims
 * the line. Combat patterns pass through CheckFight, which opens a new Fight row after a long
 * enough gap; the handler then adds an event row and updates per-fight ActorSummary and
 * ActorDetails rows, marking them Dirty. ComputeSummary derives rates for dirty rows, HitMiss
 * merges hits and misses in file order, and ParseStats reports the time spent on each pattern.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace parsemania
{
    public class Parser
    {
        /// <summary>
        /// Start and Finish are kept as whole seconds since this UTC epoch, the same unit ParseLine
        /// reads from each line, so the window test is an integer compare.
        /// </summary>
        private static DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private int m_start;
        private int m_finish;
        public DateTime Start
        {
            get
            {
                return s_epoch.AddSeconds(m_start);
            }
            set
            {
                // The cast drops fractional seconds, so 12:00:00.9 is stored as 12:00:00.
                m_start = (int)((value - s_epoch).TotalSeconds);
            }
        }
        public DateTime Finish
        {
            get
            {
                return s_epoch.AddSeconds(m_finish);
            }
            set
            {
                m_finish = (int)((value - s_epoch).TotalSeconds);
            }
        }

        /// <summary>
        /// The longest gap between combat lines that still counts as the same fight; the default is
        /// 30 seconds.
        /// </summary>
        public TimeSpan InterFightTime;
        /// <summary>
        /// When set, hits and misses are typed by their captured ability name where one exists,
        /// instead of by damage type.
        /// </summary>
        public bool UseAbilities;
        /// <summary>
        /// When set, ComputeSummary divides by the whole fight's span rather than by each actor's
        /// own first-to-last span.
        /// </summary>
        public bool UseGroupDPSDuration;

        public ParseResults Results;
        private Regex rx_time;
        private Regex rx_who;
        /// <summary>
        /// Set from the latest unclaimed line that rx_who recognises. Names beginning with YOU map
        /// to it, and it stays null until such a line is seen.
        /// </summary>
        public string CharName;
        private Regex rx_pet;

        /// <summary>
        /// ParseLine tries these in insertion order, so the order of the LoadAllRegex calls in the
        /// constructor decides which pattern claims a line.
        /// </summary>
        private List<ParseInfo> m_parselist;
        /// <summary>
        /// Handler signature. The linenum, pos and linelen values are copied into each event row as
        /// FileLine, FilePos and FileChars, so the source text can be found again.
        /// </summary>
        private delegate void ParseFunc(DateTime when, string data, Match m, int linenum, long pos, int linelen);

        /// <summary>
        /// Holds one compiled pattern with its handler, whether it counts as combat, and the scan
        /// and processing counters that ParseStats reads. The times are performance-counter ticks.
        /// </summary>
        private class ParseInfo
        {
            public ParseFunc func;
            public Regex rx;
            public bool combataction;
            public int hitcount;
            public int testcount;
            public long testtime;
            public long proctime;
            public string name;

            public ParseInfo(string n, ParseFunc f, string r, bool c)
            {
                name = n;
                func = f;
                rx = new Regex(r, RegexOptions.Compiled);
                combataction = c;
            }
        }

        public Parser()
        {
            m_parselist = new List<ParseInfo>();

            // Ignore patterns load first and have no handler. A line they match is therefore
            // claimed and returns true, without creating rows or touching fight boundaries.
            LoadAllRegex(null, "regex_ignore", false);
            LoadAllRegex(new ParseFunc(ProcessHeal), "regex_heal", false);
            LoadAllRegex(new ParseFunc(ProcessWard), "regex_ward", true);
            LoadAllRegex(new ParseFunc(ProcessHit), "regex_hit", true);
            LoadAllRegex(new ParseFunc(ProcessMiss), "regex_miss", true);

            rx_time = new Regex(parsemania.Properties.Resources.regex_time);
            rx_who = new Regex(parsemania.Properties.Resources.regex_who);
            rx_pet = new Regex(parsemania.Properties.Resources.regex_pet);

            Results = new ParseResults();
            // MainForm's filters write dates in the current culture, which the generated class
            // would read as en-US; the DataSet hands its Locale on to its tables
            Results.Locale = System.Globalization.CultureInfo.CurrentCulture;
            // MinValue makes the first combat line's gap exceed any InterFightTime, so that line
            // always opens a fight.
            m_lastcombat = DateTime.MinValue;
            InterFightTime = new TimeSpan(0, 0, 30);
            m_riposte = false;
            m_start = 0;
            // Int32.MaxValue leaves the window open at the top until Finish is set.
            m_finish = System.Int32.MaxValue;
        }

        /// <summary>
        /// Reads the resources basename1, basename2 and so on until one is missing or empty. For
        /// example, if regex_hit1 to regex_hit3 exist and regex_hit4 does not, three entries are
        /// added, each named for ParseStats.
        /// </summary>
        private void LoadAllRegex(ParseFunc func, string basename, bool combataction)
        {
            int n = 1;
            string s = parsemania.Properties.Resources.ResourceManager.GetString(basename + n);
            while (s != null && s.Length > 0)
            {
                m_parselist.Add(new ParseInfo(basename + n, func, s, combataction));
                n++;
                s = parsemania.Properties.Resources.ResourceManager.GetString(basename + n);
            }
        }

        [DllImport("kernel32.dll")]
        private static extern short QueryPerformanceCounter(ref long x);

        [DllImport("kernel32.dll")]
        private static extern short QueryPerformanceFrequency(ref long x);

        /// <summary>
        /// Returns true only when a pattern claimed the line. The stamp is read from characters 1
        /// to 10 and the message from character 39 on. A short or non-numeric line, or an exception
        /// thrown by a handler, makes it return false.
        /// </summary>
        public bool ParseLine(string line, int linenum, long pos)
        {
            try
            {
                int seconds = Convert.ToInt32(line.Substring(1, 10));
                // The window is half-open: a line stamped exactly at Finish is excluded.
                if (seconds < m_start || seconds >= m_finish)
                {
                    return false;
                }

                // Rows store local time, while the window test above compares raw UTC seconds.
                DateTime when = s_epoch.AddSeconds(seconds).ToLocalTime();

                string data = line.Substring(39);

                long before, after;

                foreach (ParseInfo info in m_parselist)
                {
                    before = 0;
                    after = 0;
                    QueryPerformanceCounter(ref before);
                    MatchCollection matches = info.rx.Matches(data);
                    QueryPerformanceCounter(ref after);
                    info.testtime += after - before;
                    info.testcount++;

                    // The first matching pattern wins and the method returns; a pattern whose
                    // handler is null still claims the line.
                    if (matches.Count > 0)
                    {
                        info.hitcount++;
                        QueryPerformanceCounter(ref before);
                        if (info.combataction)
                        {
                            // This runs before the handler, so m_currfightrow exists and already
                            // covers this line's time when the handler reads its Id.
                            CheckFight(when);
                        }
                        if (info.func != null)
                        {
                            // Every match in the message is handled, so one line can add several
                            // event rows.
                            foreach (Match m in matches)
                            {
                                info.func(when, data, m, linenum, pos, line.Length);
                            }
                        }
                        QueryPerformanceCounter(ref after);
                        info.proctime += after - before;
                        return true;
                    }
                }

                // store char name
                MatchCollection who = rx_who.Matches(data);
                // Only lines that no pattern claimed are checked for the character name, and the
                // Player group of the first match is used.
                if (who.Count > 0)
                {
                    CharName = who[0].Groups["Player"].Value;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Derives per-second rates and percentages for the actor summary rows changed since the
        /// last call, and for their detail rows. For example, an actor active from 10:00:05 to
        /// 10:00:25 with DmgOut 500 gets a Duration of 20 s and a DPSOut of 25. With
        /// UseGroupDPSDuration and a fight from 10:00:00 to 10:00:40, it gets 12.5.
        /// </summary>
        public void ComputeSummary()
        {
            DataView v = new DataView(Results.ActorSummary);
            v.RowFilter = "Dirty <> 0";

            foreach (DataRowView rv in v)
            {
                ParseResults.ActorSummaryRow row = rv.Row as ParseResults.ActorSummaryRow;
                ParseResults.FightRow fight = row.GetParentRow("FK_Fight_ActorSummary") as ParseResults.FightRow;

                TimeSpan duration;
                if (UseGroupDPSDuration)
                {
                    duration = fight.Stop - fight.Start;
                }
                else
                {
                    duration = row.Stop - row.Start;
                }
                row.Duration = duration;
                // A zero duration, as for an actor seen on only one line under per-actor timing,
                // sets Duration but leaves the derived values as they were.
                if (duration.TotalSeconds > 0)
                {
                    row.DPSOut = (1.0 * row.DmgOut) / duration.TotalSeconds;
                    row.DPSIn = (1.0 * row.DmgIn) / duration.TotalSeconds;
                    row.HPSOut = (1.0 * row.HealsOut) / duration.TotalSeconds;
                    row.HPSIn = (1.0 * row.HealsIn) / duration.TotalSeconds;
                    row.HitPercentOut = 100.0 * row.HitsOut / row.SwingsOut;
                    row.HitPercentIn = 100.0 * row.HitsIn / row.SwingsIn;
                    row.WPS = (1.0 * row.WardTotal) / duration.TotalSeconds;
                    row.AvgHit = 1.0 * row.DmgOut / row.HitsOut;

                    // Detail rows use the actor's duration, so a type's DPS is its share of the
                    // same time span.
                    foreach (ParseResults.ActorDetailsRow detail in row.GetActorDetailsRows())
                    {
                        detail.DPSOut = (1.0 * detail.DmgOut) / duration.TotalSeconds;
                        detail.DPSIn = (1.0 * detail.DmgIn) / duration.TotalSeconds;
                        detail.HitPercentOut = 100.0 * detail.HitsOut / detail.SwingsOut;
                        detail.HitPercentIn = 100.0 * detail.HitsIn / detail.SwingsIn;
                        detail.AvgHit = 1.0 * detail.DmgOut / detail.HitsOut;
                    }

                    // The fight is named after the actor with the most damage taken net of heals
                    // received. For example, DmgIn 900 and HealsIn 200 give 700, which replaces a
                    // stored Damage of 500.
                    if (row.DmgIn - row.HealsIn > fight.Damage)
                    {
                        fight.Damage = row.DmgIn - row.HealsIn;
                        fight.Name = row.Actor;
                    }
                }
            }

            // Dirty is cleared in a separate pass over the whole table, because changing it inside
            // the loop above would remove rows from the filtered view while it is being
            // enumerated.
            foreach (ParseResults.ActorSummaryRow row in Results.ActorSummary)
            {
                row.Dirty = false;
            }
        }

        /// <summary>
        /// Returns a live view of one actor's detail rows for the given fight id; the name is
        /// quote-escaped for the filter.
        /// </summary>
        public DataView GetDetails(int fight, string name)
        {
            DataView v = new DataView(Results.ActorDetails);
            v.RowFilter = string.Format("Fight = {0} and Actor = '{1}'", fight, EscSql(name));
            return v;
        }

        private DateTime m_lastcombat;
        private ParseResults.FightRow m_currfightrow;
        /// <summary>
        /// Called for each combat line in file order. A gap strictly greater than InterFightTime
        /// starts a new Fight row. For example, with 30 s, lines at 10:00:00 and 10:00:30 share a
        /// fight, while a next line at 10:01:05 opens another. Stop always moves to the latest
        /// combat time.
        /// </summary>
        private void CheckFight(DateTime when)
        {
            TimeSpan diff = when - m_lastcombat;
            m_lastcombat = when;
            if (diff > InterFightTime) // important tweak point
            {
                m_currfightrow = Results.Fight.NewFightRow();
                m_currfightrow.Start = when;
                Results.Fight.AddFightRow(m_currfightrow);
            }
            m_currfightrow.Stop = when;
        }

        private bool m_riposte;
        /// <summary>
        /// Reduces a pet reference to its owner using rx_pet's Source group, maps YOU-prefixed
        /// names to CharName, and maps an empty name to Unknown.
        /// </summary>
        private string StripPetInfo(string actor)
        {
            MatchCollection matches = rx_pet.Matches(actor);
            if (matches.Count > 0)
            {
                actor = matches[0].Groups["Source"].Value;
            }

            if (actor.StartsWith("YOU")) // covers YOUR and YOU etc.
            {
                return CharName;
            }
            if (actor == "")
            {
                return "Unknown";
            }
            return actor;
        }

        // same as above, but populates petname and pettype
        private string GetPetInfo(string actor, ref string petname, ref string pettype)
        {
            MatchCollection matches = rx_pet.Matches(actor);
            if (matches.Count > 0)
            {
                petname = matches[0].Groups["PetName"].Value;
                pettype = matches[0].Groups["PetType"].Value;
                actor = matches[0].Groups["Source"].Value;
            }
            else
            {
                // Null, not empty, signals that there is no pet; handlers test pettype against
                // null to decide whether to append " of " and the pet type.
                petname = null;
                pettype = null;
            }

            if (actor.StartsWith("YOU")) // covers YOUR and YOU etc.
            {
                return CharName;
            }
            if (actor == "")
            {
                return "Unknown";
            }
            return actor;
        }

        /// <summary>
        /// Heal lines are not combat actions, so they never call CheckFight. A heal that arrives
        /// before the first fight finds no current fight and is dropped.
        /// </summary>
        private void ProcessHeal(DateTime when, string data, Match m, int linenum, long pos, int linelen)
        {
            if (m_currfightrow == null)
            {
                return;
            }

            // The row is added to the table first and filled afterward. The source's HealsOut and
            // the target's HealsIn both grow by the amount, which is stored in Damage.
            ParseResults.HealRow row = Results.Heal.NewHealRow();
            Results.Heal.AddHealRow(row);

            string petname = null; string pettype = null;
            row.Source = GetPetInfo(m.Groups["Source"].Value, ref petname, ref pettype);
            row.Target = StripPetInfo(m.Groups["Target"].Value);
            if (pettype == null)
            {
                row.Type = m.Groups["Ability"].Value;
            }
            else
            {
                row.Type = m.Groups["Ability"].Value + " of " + pettype;
            }
            row.Damage = Convert.ToInt32(m.Groups["Damage"].Value);
            row.When = when;
            row.FileLine = linenum;
            row.FilePos = pos;
            row.FileChars = linelen;

            // now, summary update
            DataRow[] arow = ActorRows(row.Source);
            // Summary rows are keyed by current fight and actor. The first event for an actor in a
            // fight creates one, later events update it, and Start is set only once.
            ParseResults.ActorSummaryRow r;
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Source;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.HealsOut += row.Damage;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;

            arow = ActorRows(row.Target);
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Target;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.HealsIn += row.Damage;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;
        }

        /// <summary>
        /// Ward lines name no source, so each is credited to the character through the same YOU
        /// mapping, adding its amount to WardTotal.
        /// </summary>
        private void ProcessWard(DateTime when, string data, Match m, int linenum, long pos, int linelen)
        {
            ParseResults.WardRow row = Results.Ward.NewWardRow();
            Results.Ward.AddWardRow(row);

            // "YOU" goes through StripPetInfo like every other actor, so it maps to CharName.
            row.Source = StripPetInfo("YOU");
            row.Damage = Convert.ToInt32(m.Groups["Damage"].Value);
            row.When = when;
            row.FileLine = linenum;
            row.FilePos = pos;
            row.FileChars = linelen;

            // now, summary update
            DataRow[] arow = ActorRows(row.Source);
            ParseResults.ActorSummaryRow r;
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Source;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.WardTotal += row.Damage;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;
        }

        /// <summary>
        /// Records one hit. The source gains DmgOut, HitsOut, SwingsOut and a min and max hit, the
        /// target gains the incoming counterparts, and the same counts go to ActorDetails rows
        /// keyed by actor and Type.
        /// </summary>
        private void ProcessHit(DateTime when, string data, Match m, int linenum, long pos, int linelen)
        {
            ParseResults.HitRow row = Results.Hit.NewHitRow();
            Results.Hit.AddHitRow(row);

            string petname = null; string pettype = null;
            row.Source = GetPetInfo(m.Groups["Source"].Value, ref petname, ref pettype);
            row.Target = StripPetInfo(m.Groups["Target"].Value);
            row.Damage = Convert.ToInt32(m.Groups["Damage"].Value);
            // Type is the ability name when UseAbilities is on and one was captured, and otherwise
            // the captured Type text. A pet source appends " of " plus the pet type, for example
            // "Bite of wolf".
            if (UseAbilities)
            {
                string type = m.Groups["Ability"].Value;
                if (m_riposte)
                {
                    m_riposte = false;
                    row.Type = Properties.Resources.misstype_riposte;
                }
                else if (type == null || type.Length == 0)
                {
                    type = m.Groups["Type"].Value;
                }
                if (pettype != null)
                {
                    type += " of " + pettype;
                }
                row.Type = type;
            }
            else
            {
                row.Type = m.Groups["Type"].Value;
            }
            row.When = when;
            row.FileLine = linenum;
            row.FilePos = pos;
            row.FileChars = linelen;

            // now, summary update
            DataRow[] arow = ActorRows(row.Source);
            ParseResults.ActorSummaryRow r;
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Source;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.DmgOut += row.Damage;
            r.HitsOut++;
            r.SwingsOut++;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;

            // The null checks seed MinHit and MaxHit from the first hit, so a first hit of 40 sets
            // both to 40.
            if (r.IsMaxHitNull() || row.Damage > r.MaxHit)
            {
                r.MaxHit = row.Damage;
            }
            if (r.IsMinHitNull() || row.Damage < r.MinHit)
            {
                r.MinHit = row.Damage;
            }

            if (row.Target.Length > 0)
            {
                arow = ActorRows(row.Target);
                if (arow.Length == 0)
                {
                    r = Results.ActorSummary.NewActorSummaryRow();
                    Results.ActorSummary.AddActorSummaryRow(r);
                    r.Actor = row.Target;
                    r.Fight = m_currfightrow.Id;
                }
                else
                {
                    r = arow[0] as ParseResults.ActorSummaryRow;
                }
                r.Dirty = true;
                r.DmgIn += row.Damage;
                r.HitsIn++;
                r.SwingsIn++;
                if (r.IsStartNull())
                {
                    r.Start = when;
                }
                r.Stop = when;
            }

            // update detail summary
            arow = ActorTypeRows(row.Source, row.Type);
            ParseResults.ActorDetailsRow d;
            if (arow.Length == 0)
            {
                d = Results.ActorDetails.NewActorDetailsRow();
                Results.ActorDetails.AddActorDetailsRow(d);
                d.Actor = row.Source;
                d.Type = row.Type;
                d.Fight = m_currfightrow.Id;
            }
            else
            {
                d = arow[0] as ParseResults.ActorDetailsRow;
            }
            d.Dirty = true;
            d.DmgOut += row.Damage;
            d.HitsOut++;
            d.SwingsOut++;
            if (d.IsMaxHitNull() || row.Damage > d.MaxHit)
            {
                d.MaxHit = row.Damage;
            }
            if (d.IsMinHitNull() || row.Damage < d.MinHit)
            {
                d.MinHit = row.Damage;
            }

            if (row.Target.Length > 0)
            {
                arow = ActorTypeRows(row.Target, row.Type);
                if (arow.Length == 0)
                {
                    d = Results.ActorDetails.NewActorDetailsRow();
                    Results.ActorDetails.AddActorDetailsRow(d);
                    d.Actor = row.Target;
                    d.Type = row.Type;
                    d.Fight = m_currfightrow.Id;
                }
                else
                {
                    d = arow[0] as ParseResults.ActorDetailsRow;
                }
                d.Dirty = true;
                d.DmgIn += row.Damage;
                d.HitsIn++;
                d.SwingsIn++;
            }
        }

        /// <summary>
        /// Records one miss. Swing and miss counts rise on both sides, with no damage, in both the
        /// summary and the per-type detail rows.
        /// </summary>
        private void ProcessMiss(DateTime when, string data, Match m, int linenum, long pos, int linelen)
        {
            ParseResults.MissRow row = Results.Miss.NewMissRow();
            Results.Miss.AddMissRow(row);

            // translate eq dmgtype and misstype
            string dt = m.Groups["Type"].Value;
            // A resource named dmgtype_ plus the captured text replaces that text when it exists
            // and is non-empty; for example, a captured slash looks up dmgtype_slash. Otherwise
            // the raw text is kept.
            string newdt = Properties.Resources.ResourceManager.GetString("dmgtype_" + dt);
            if (newdt != null && newdt.Length > 0)
            {
                dt = newdt;
            }
            string mt = m.Groups["MissType"].Value;
            string newmt = Properties.Resources.ResourceManager.GetString("misstype_" + mt);
            if (newmt != null && newmt.Length > 0)
            {
                mt = newmt;
            }

            string ab = m.Groups["Ability"].Value;
            string petname = null; string pettype = null;
            row.Source = GetPetInfo(m.Groups["Source"].Value, ref petname, ref pettype);
            row.Target = StripPetInfo(m.Groups["Target"].Value);
            // When no ability was captured, or UseAbilities is off, the miss is typed by damage
            // type.
            if (!UseAbilities || ab == null || ab.Length == 0)
            {
                ab = dt;
            }
            if (pettype != null)
            {
                ab += " of " + pettype;
            }
            row.Type = ab;
            row.When = when;
            row.FileLine = linenum;
            row.FilePos = pos;
            row.FileChars = linelen;

            // now, summary update
            DataRow[] arow = ActorRows(row.Source);
            ParseResults.ActorSummaryRow r;
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Source;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.MissesOut++;
            r.SwingsOut++;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;

            arow = ActorRows(row.Target);
            if (arow.Length == 0)
            {
                r = Results.ActorSummary.NewActorSummaryRow();
                Results.ActorSummary.AddActorSummaryRow(r);
                r.Actor = row.Target;
                r.Fight = m_currfightrow.Id;
            }
            else
            {
                r = arow[0] as ParseResults.ActorSummaryRow;
            }
            r.Dirty = true;
            r.MissesIn++;
            r.SwingsIn++;
            if (r.IsStartNull())
            {
                r.Start = when;
            }
            r.Stop = when;

            // update detail summary
            arow = ActorTypeRows(row.Source, row.Type);
            ParseResults.ActorDetailsRow d;
            if (arow.Length == 0)
            {
                d = Results.ActorDetails.NewActorDetailsRow();
                Results.ActorDetails.AddActorDetailsRow(d);
                d.Actor = row.Source;
                d.Type = row.Type;
                d.Fight = m_currfightrow.Id;
            }
            else
            {
                d = arow[0] as ParseResults.ActorDetailsRow;
            }
            d.Dirty = true;
            d.MissesOut++;
            d.SwingsOut++;

            arow = ActorTypeRows(row.Target, row.Type);
            if (arow.Length == 0)
            {
                d = Results.ActorDetails.NewActorDetailsRow();
                Results.ActorDetails.AddActorDetailsRow(d);
                d.Actor = row.Target;
                d.Type = row.Type;
                d.Fight = m_currfightrow.Id;
            }
            else
            {
                d = arow[0] as ParseResults.ActorDetailsRow;
            }
            d.Dirty = true;
            d.MissesIn++;
            d.SwingsIn++;
        }

        /// <summary>
        /// Selects by the current fight's Id, so the same actor has a separate summary row in each
        /// fight; callers use the first row returned.
        /// </summary>
        private DataRow[] ActorRows(string actor)
        {
            return Results.ActorSummary.Select(
                string.Format("Fight = {0} and Actor = '{1}'",
                    m_currfightrow.Id,
                    EscSql(actor)
                    )
                );
        }

        private DataRow[] ActorTypeRows(string actor, string type)
        {
            return Results.ActorDetails.Select(
                string.Format("Fight = {0} and Actor = '{1}' and Type = '{2}'",
                    m_currfightrow.Id,
                    EscSql(actor),
                    EscSql(type)
                    )
                );
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted DataTable filter literal; for
        /// example, Orc's pet becomes Orc''s pet.
        /// </summary>
        public static string EscSql(object o)
        {
            return EscSql(o.ToString());
        }

        public static string EscSql(string s)
        {
            return Regex.Replace(s, "'", "''");
        }

        private DataTable m_hitmiss;

        public DataTable HitMiss
        {
            get
            {
                if (m_hitmiss == null)
                {
                    m_hitmiss = new DataTable();
                    m_hitmiss.TableName = "HitMiss";
                    m_hitmiss.Columns.Add("When", typeof(DateTime));
                    m_hitmiss.Columns.Add("Source", typeof(string));
                    m_hitmiss.Columns.Add("Target", typeof(string));
                    m_hitmiss.Columns.Add("Damage", typeof(int));
                    m_hitmiss.Columns.Add("FileLine", typeof(int));
                    m_hitmiss.Columns.Add("FilePos", typeof(long));
                    m_hitmiss.Columns.Add("FileChars", typeof(int));

                    int hit = 0;
                    int miss = 0;

                    while (hit < Results.Hit.Rows.Count || miss < Results.Miss.Rows.Count)
                    {
                        ParseResults.MissRow m = null; ParseResults.HitRow h = null;
                        if (hit < Results.Hit.Rows.Count)
                        {
                            h = Results.Hit[hit];
                        }
                        if (miss < Results.Miss.Rows.Count)
                        {
                            m = Results.Miss[miss];
                        }
                        if (h != null && m != null)
                        {
                            if (h.FileLine > m.FileLine)
                            {
                                h = null;
                            }
                            else
                            {
                                m = null;
                            }
                        }
                        if (m == null)
                        {
                            m_hitmiss.Rows.Add(h.When, h.Source, h.Target, h.Damage, h.FileLine, h.FilePos, h.FileChars);
                            hit++;
                        }
                        else if (h == null)
                        {
                            // Misses are written with Damage 0.
                            m_hitmiss.Rows.Add(m.When, m.Source, m.Target, 0, m.FileLine, m.FilePos, m.FileChars);
                            miss++;
                        }
                    }
                }

                return m_hitmiss;
            }
        }

        /// <summary>
        /// Reports one line per pattern, giving scan and hit counts and times in milliseconds.
        /// Dividing the counter frequency by 1000 gives ticks per millisecond; for example,
        /// 10,000,000 Hz gives 10,000, so 2,500,000 ticks reads as 250 ms.
        /// </summary>
        public string ParseStats
        {
            get
            {
                long TimerFreq = 0;
                QueryPerformanceFrequency(ref TimerFreq);
                TimerFreq /= 1000;

                StringBuilder sb = new StringBuilder();

                foreach (ParseInfo info in m_parselist)
                {
                    double tt = info.testtime;
                    tt /= TimerFreq;
                    double pt = info.proctime;
                    pt /= TimerFreq;
                    sb.AppendFormat("{0}: {1} scans, {2} hits, {3:N0}ms scantime, {4:N0}ms proctime\n",
                        info.name, info.testcount, info.hitcount, tt, pt);
                }
                return sb.ToString();
            }
        }
    }
}
