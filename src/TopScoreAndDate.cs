/*
 * Holds score entries with their dates and converts them to and from a serializable form. That
 * form uses plain public fields and stores each date as a tick count.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TopScoreAndDate {
    public int score { get; set; }
    public System.DateTime date { get; set; }
}

[System.Serializable]
public class TopScoreAndDateListJson {
    public List<TopScoreAndDateJson> topScoreAndDateJsons;

    public TopScoreAndDateListJson(IEnumerable<TopScoreAndDate> topScoreAndDateList) {
        // The source is enumerated once here into a new list.
        topScoreAndDateJsons = new List<TopScoreAndDateJson>(topScoreAndDateList.Select((TopScoreAndDate topSDate) => new TopScoreAndDateJson(topSDate)));
    }
    [System.Serializable]
    public class TopScoreAndDateJson {
        public int score;
        public long date;

        public TopScoreAndDateJson(TopScoreAndDate topScoreAndDate) {
            score = topScoreAndDate.score;
            // Ticks keep the full DateTime precision as a long.
            date = topScoreAndDate.date.Ticks;
        }
    }
}

public static class ExtensionsScript {
    /// <summary>
    /// Lazy: the Select runs again on every enumeration, and each DateTime is rebuilt from its
    /// ticks with Unspecified kind.
    /// </summary>
    public static IEnumerable<TopScoreAndDate> ToTopScoreAndDates(this TopScoreAndDateListJson topScoreAndDateListJson) {
        return topScoreAndDateListJson.topScoreAndDateJsons.Select((TopScoreAndDateListJson.TopScoreAndDateJson topScoreAndDateJson) =>
              new TopScoreAndDate() { date = new System.DateTime(topScoreAndDateJson.date), score = topScoreAndDateJson.score });

    }
}
