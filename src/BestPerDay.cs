/*
 * Wraps an ordered set of day records behind a read-only view. It is built either by converting
 * each day of a saved record into a MapDayModel, or by copying an existing list. Because the days
 * are copied into a private list, later adds or removes on the caller's list do not show through.
 * ToString joins every day into one debug string.
 */
using System.Collections.Generic;
using System.Linq;

//Unmodifiable
public class BestPerDay
{
    private List<MapDayModel> _savedMapDays;
    public readonly IReadOnlyCollection<MapDayModel> SavedMapDays;

    //------------------------- constructors  -------------------------//

    public BestPerDay(MCV0.Bst savedBestPerDay)
    {
        _savedMapDays = new List<MapDayModel>();
        _savedMapDays.AddRange(savedBestPerDay.days.ToList().ConvertAll(e => new MapDayModel(e)));

        // The view is made once and reflects the private list, which nothing here changes after
        // construction.
        SavedMapDays = _savedMapDays.AsReadOnly();
    }
    public BestPerDay(List<MapDayModel> savedDays)
    {
        _savedMapDays = new List<MapDayModel>();
        _savedMapDays.AddRange(savedDays);

        SavedMapDays = _savedMapDays.AsReadOnly();
    }

    //------------------------- debug  -------------------------//

    public override string ToString()
    {
        var _debug = "";

        _debug += "\n<b>BestSavedMap ={</b>";
        foreach (var _mapDay in SavedMapDays)
        {
            _debug += _mapDay;
        }
        _debug += "<b>}</b>";

        return _debug;
    }
}
