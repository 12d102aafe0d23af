/*
 * Extension helpers for List and IList: rotating, swapping, copying or removing ranges, random
 * picks, adds and inserts that skip duplicates, removal and search by predicate or pairwise
 * comparer, and a simple sort, min, max and sum. Random choices come from UnityEngine.Random.
 * Where the code checks for bad sizes, it reports them with Debug.LogError. The random pickers
 * draw indices by rejection with a retry limit; when the limit is hit they log "Crushed" and
 * return an empty list or default. Methods with a remove flag take the chosen items out of the
 * source list as well as returning them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
    /// <summary>
    /// Moves the first element to the end and returns the new first. For example, [a, b, c] becomes
    /// [b, c, a] and b is returned. An empty list throws.
    /// </summary>
    public static T Roll<T>(this List<T> list)
    {
        T tmp = list.GetFromFront(0, true);
        list.Add(tmp);

        return list[0];
    }

    /// <summary>
    /// Moves the last element to the front and returns the new last. For example, [a, b, c] becomes
    /// [c, a, b] and b is returned.
    /// </summary>
    public static T InverseRoll<T>(this List<T> list)
    {
        T tmp = list.GetFromRear(0, true);
        list.Insert(0, tmp);

        return list.GetFromRear(0);
    }

    public static void Switch<T>(this List<T> list, int index0, int index1)
    {
        T tmp = list[index0];
        list[index0] = list[index1];
        list[index1] = tmp;
    }

    /// <summary>
    /// Builds a shuffled copy by drawing list.Count distinct indices; the source list keeps its
    /// order.
    /// </summary>
    public static List<T> GetDisturbedList<T>(this List<T> list)
    {
        List<T> new_list = new List<T>();

        new_list.AddRange(list.GetRandoms(list.Count));

        return new_list;
    }

    /// <summary>
    /// With remove set, each element is passed to action and then removed. i is stepped back so the
    /// next element, which slides into the same index, is not skipped, and the list ends empty.
    /// </summary>
    public static void ForEach<T>(this List<T> list, Action<T> action, bool remove = false)
    {
        for (int i = 0; i < list.Count; i++)
        {
            action(list[i]);

            if (remove)
            {
                list.RemoveAt(i--);
            }
        }
    }

    public static List<T> GetRangeFromStart<T>(this List<T> list, int count, bool remove = false)
    {
        return list.GetRange(0, count, remove);
    }

    /// <summary>
    /// Takes everything from startIndex to the end; for example, startIndex 2 on five items copies
    /// items 2 to 4.
    /// </summary>
    public static List<T> GetRangeTillEnd<T>(this List<T> list, int startIndex, bool remove = false)
    {
        return list.GetRange(startIndex, list.Count - startIndex, remove);
    }

    /// <summary>
    /// Copies count items from startIndex, and with remove also deletes them from the source. If
    /// the range runs past the end, it logs and returns an empty list without touching the source.
    /// The inner call is List's own two-argument GetRange.
    /// </summary>
    public static List<T> GetRange<T>(this List<T> list, int startIndex, int count, bool remove)
    {
        if (startIndex + count > list.Count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        List<T> new_list = new List<T>();
        new_list.AddRange(list.GetRange(startIndex, count));

        if (remove)
        {
            list.RemoveRange(startIndex, count);
        }

        return new_list;
    }

    /// <summary>
    /// Finds the item with IndexOf. An item not in the list gives index -1, which the index
    /// overload maps to Count - 2; with 5 items that is item 3.
    /// </summary>
    public static T GetPrevious<T>(this List<T> list, T t)
    {
        int index = list.IndexOf(t);

        return list.GetPrevious(index);
    }

    /// <summary>
    /// Wraps backwards: with 5 items, index 0 gives item 4 and index 3 gives item 2. Adding Count
    /// before the modulo keeps the index non-negative.
    /// </summary>
    public static T GetPrevious<T>(this List<T> list, int index)
    {
        return list[(index + list.Count - 1) % list.Count];
    }

    /// <summary>
    /// An item not in the list gives index -1, so the first element is returned.
    /// </summary>
    public static T GetNext<T>(this List<T> list, T t)
    {
        int index = list.IndexOf(t);

        return list.GetNext(index);
    }

    /// <summary>
    /// Wraps forwards: with 5 items, index 4 gives item 0.
    /// </summary>
    public static T GetNext<T>(this List<T> list, int index)
    {
        return list[(index + 1) % list.Count];
    }

    /// <summary>
    /// The index counts from the end, so 0 is the last element; remove deletes that same element.
    /// </summary>
    public static T GetFromRear<T>(this List<T> list, int index, bool remove = false)
    {
        T t = list[list.Count - 1 - index];

        if (remove)
        {
            list.RemoveAt(list.Count - 1 - index);
        }

        return t;
    }

    /// <summary>
    /// Same steps as the List overload. For a List argument the compiler picks the more specific
    /// List version, so this one serves other IList types.
    /// </summary>
    public static T GetFromRear<T>(this IList<T> list, int index, bool remove = false)
    {
        T t = list[list.Count - 1 - index];

        if (remove)
        {
            list.RemoveAt(list.Count - 1 - index);
        }

        return t;
    }

    public static T GetFromFront<T>(this List<T> list, int index, bool remove = false)
    {
        T t = list[index];

        if (remove)
        {
            list.RemoveAt(index);
        }

        return t;
    }

    public static T GetFromFront<T>(this IList<T> list, int index, bool remove = false)
    {
        T t = list[index];

        if (remove)
        {
            list.RemoveAt(index);
        }

        return t;
    }

    /// <summary>
    /// Returns default(T) for an empty list. Random.Range with int bounds excludes the upper bound,
    /// so every index from 0 to Count - 1 can be drawn.
    /// </summary>
    public static T GetRandom<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    /// <summary>
    /// Copies the list and draws from the copy without replacement, so the source is unchanged. The
    /// result holds min(count, Count) items, and asking for Count items gives a shuffled copy, as
    /// AIManager does.
    /// </summary>
    public static List<T> GetRangeRandom<T>(this List<T> list, int count)
    {
        List<T> resList = new List<T>();
        List<T> templist = new List<T>();
        templist.AddRange(list);
        while (resList.Count < count
        && templist.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, templist.Count);
            T t = templist[index];

            templist.RemoveAt(index);
            resList.Add(t);
        }

        return resList;
    }

    /// <summary>
    /// Returns default(T) when the list is empty.
    /// </summary>
    public static T RemoveRandom<T>(this List<T> list)
    {
        List<T> ts = list.RemoveRangeRandom(1);

        return ts.Count > 0 ? ts[0] : default(T);
    }

    /// <summary>
    /// Unlike GetRangeRandom, this draws from the source list itself and removes each chosen item,
    /// stopping early if the list runs out.
    /// </summary>
    public static List<T> RemoveRangeRandom<T>(this List<T> list, int count)
    {
        List<T> resList = new List<T>();
        while (resList.Count < count
        && list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            T t = list[index];

            list.RemoveAt(index);
            resList.Add(t);
        }

        return resList;
    }

    /// <summary>
    /// Retries random indices until one satisfies condition, and items may be tested more than
    /// once. After Count * 1000 tries it logs and returns default. An empty list gives up on the
    /// first check, since 0 &gt;= 0.
    /// </summary>
    public static T GetRandom<T>(this List<T> list, Func<T, bool> condition, bool remove = false)
    {
        int safeCount = 0;
        while (true)
        {
            if (safeCount++ >= list.Count * 1000)
            {
                Debug.LogError("Crushed");

                return default(T);
            }

            int index = UnityEngine.Random.Range(0, list.Count);
            T t = list[index];

            if (!condition(t))
            {
                continue;
            }

            if (remove)
            {
                list.RemoveAt(index);
            }

            return t;
        }
    }

    /// <summary>
    /// Draws count distinct indices by rejection, so no position repeats, but the result may hold
    /// equal values if the list does. The result is in draw order, and the retry limit is count *
    /// 1000.
    /// </summary>
    public static List<T> GetRandoms<T>(this List<T> list, int count, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
        }

        List<T> ts = new List<T>();
        for (int i = 0; i < randomIndexs.Count; i++)
        {
            ts.Add(list[randomIndexs[i]]);
        }

        if (remove)
        {
            // Indices are removed from the highest down so each removal does not shift positions
            // still to be removed; for example, indices 4 and 1 are removed as 4, then 1.
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    /// <summary>
    /// An item failing condition is rejected and may be drawn again. If fewer than count items
    /// pass, the loop runs until list.Count * 1000 tries and returns an empty list, leaving the
    /// source untouched.
    /// </summary>
    public static List<T> GetRandoms<T>(this List<T> list, int count, Func<T, bool> condition, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        List<T> ts = new List<T>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > list.Count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            if (!condition(list[randomIndex]))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
            ts.Add(list[randomIndex]);
        }

        if (remove)
        {
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    /// <summary>
    /// Also rejects an item that Contains finds among those already chosen, so the values are
    /// distinct. For example, count 2 from [a, a, b] always yields a and b in some order. If the
    /// list has fewer distinct values than count, the loop reaches its limit and returns an empty
    /// list.
    /// </summary>
    public static List<T> GetUnrepeatRandoms<T>(this List<T> list, int count, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        List<T> ts = new List<T>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            if (ts.Contains(list[randomIndex]))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
            ts.Add(list[randomIndex]);
        }

        if (remove)
        {
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    public static List<T> GetUnrepeatRandoms<T>(this List<T> list, int count, Func<T, bool> condition, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        List<T> ts = new List<T>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            if (ts.Contains(list[randomIndex]))
            {
                continue;
            }

            if (!condition(list[randomIndex]))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
            ts.Add(list[randomIndex]);
        }

        if (remove)
        {
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    /// <summary>
    /// Whether two values are the same is decided by comparer through HasIdentical rather than by
    /// Contains.
    /// </summary>
    public static List<T> GetUnrepeatRandoms<T>(this List<T> list, int count, Func<T, T, bool> comparer, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        List<T> ts = new List<T>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            if (ts.HasIdentical(list[randomIndex], comparer))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
            ts.Add(list[randomIndex]);
        }

        if (remove)
        {
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    /// <summary>
    /// Each draw must pass three checks in turn: an unused position, then condition, then no
    /// comparer match among the items already chosen.
    /// </summary>
    public static List<T> GetUnrepeatRandoms<T>(this List<T> list, int count, Func<T, bool> condition, Func<T, T, bool> comparer, bool remove = false)
    {
        if (list.Count < count)
        {
            Debug.LogError("Don't have enough elements");

            return new List<T>();
        }

        int safeCount = 0;
        int randomIndex;
        List<int> randomIndexs = new List<int>();
        List<T> ts = new List<T>();
        while (randomIndexs.Count < count)
        {
            if (safeCount++ > count * 1000)
            {
                Debug.LogError("Crushed");

                return new List<T>();
            }

            randomIndex = UnityEngine.Random.Range(0, list.Count);

            if (randomIndexs.Contains(randomIndex))
            {
                continue;
            }

            if (!condition(list[randomIndex]))
            {
                continue;
            }

            if (ts.HasIdentical(list[randomIndex], comparer))
            {
                continue;
            }

            randomIndexs.Add(randomIndex);
            ts.Add(list[randomIndex]);
        }

        if (remove)
        {
            randomIndexs.Sort();
            for (int i = randomIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(randomIndexs[i]);
            }
        }

        return ts;
    }

    /// <summary>
    /// Can be called on a null list, as extension methods allow, and returns true only for a
    /// non-null, non-empty list.
    /// </summary>
    public static bool IsAvailable<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns whether t was added, using the list's default Contains equality.
    /// </summary>
    public static bool AddUnique<T>(this List<T> list, T t)
    {
        if (!list.Contains(t))
        {
            list.Add(t);

            return true;
        }

        return false;
    }

    public static bool AddUnique<T>(this List<T> list, T t, Func<T, T, bool> comparer)
    {
        if (!list.HasIdentical(t, comparer))
        {
            list.Add(t);

            return true;
        }

        return false;
    }

    public static void AddUniqueRange<T>(this List<T> list, List<T> ts)
    {
        for (int i = 0; i < ts.Count; i++)
        {
            list.AddUnique(ts[i]);
        }
    }

    public static void AddUniqueRange<T>(this List<T> list, List<T> ts, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < ts.Count; i++)
        {
            list.AddUnique(ts[i], comparer);
        }
    }

    public static bool InsertUnique<T>(this List<T> list, int index, T t)
    {
        if (!list.Contains(t))
        {
            list.Insert(index, t);

            return true;
        }

        return false;
    }

    public static bool InsertUnique<T>(this List<T> list, int index, T t, Func<T, T, bool> comparer)
    {
        if (!list.HasIdentical(t, comparer))
        {
            list.Insert(index, t);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks ts from its last item to its first, inserting each at the same index, so the items end
    /// up in ts order. For example, inserting [x, y] at 0 into [a] gives [x, y, a]. Items already
    /// present are skipped without shifting the rest.
    /// </summary>
    public static void InsertUniqueRange<T>(this List<T> list, int index, List<T> ts)
    {
        for (int i = 0; i < ts.Count; i++)
        {
            list.InsertUnique(index, ts.GetFromRear(i));
        }
    }

    public static void InsertUniqueRange<T>(this List<T> list, int index, List<T> ts, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < ts.Count; i++)
        {
            list.InsertUnique(index, ts.GetFromRear(i), comparer);
        }
    }

    /// <summary>
    /// Removes only the first match and reports whether one was found.
    /// </summary>
    public static bool RemoveMatch<T>(this List<T> list, Func<T, bool> condition)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (condition(list[i]))
            {
                list.RemoveAt(i);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Steps i back after each removal so the element that slides into place is also tested;
    /// returns the number removed.
    /// </summary>
    public static int RemoveMatches<T>(this List<T> list, Func<T, bool> condition)
    {
        int removeCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (condition(list[i]))
            {
                list.RemoveAt(i);
                removeCount++;
                i--;
            }
        }

        return removeCount;
    }

    /// <summary>
    /// Keeps the first occurrence of each value and removes later equal ones. Every pair is
    /// compared with object.Equals, so the cost grows with the square of the length.
    /// </summary>
    public static void RemoveSame<T>(this List<T> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (object.Equals(list[i], list[j]))
                {
                    list.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    public static void RemoveSame<T>(this List<T> list, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (comparer(list[i], list[j]))
                {
                    list.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    public static void RemoveFromRear<T>(this List<T> list, int index)
    {
        list.RemoveAt(list.Count - 1 - index);
    }

    /// <summary>
    /// comparer receives the list element first and t second. GetIdentical and GetIdenticalIndex
    /// use the same order and return default(T) or -1 when nothing matches.
    /// </summary>
    public static bool HasIdentical<T>(this List<T> list, T t, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i], t))
            {
                return true;
            }
        }

        return false;
    }

    public static T GetIdentical<T>(this List<T> list, T t, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i], t))
            {
                return list[i];
            }
        }

        return default(T);
    }

    public static int GetIdenticalIndex<T>(this List<T> list, T t, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i], t))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Bubble sort: comparer(a, b) returning true means a must move after b. needSwitch stays true
    /// only when a whole pass made no swap, and then the sort stops early; an already ordered list
    /// takes one pass.
    /// </summary>
    public static void MySort<T>(this List<T> list, Func<T, T, bool> comparer)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            bool needSwitch = true;
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (comparer(list[j], list[j + 1]))
                {
                    needSwitch = false;
                    list.Switch(j, j + 1);
                }
            }

            if (needSwitch)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns the element with the smallest calculated value; because the test is strict, the
    /// earliest of equal minima wins. An empty list throws at list[0].
    /// </summary>
    public static T MyMin<T>(this List<T> list, Func<T, float> calculator)
    {
        float minValue = calculator(list[0]);
        int minIndex = 0;
        for (int i = 1; i < list.Count; i++)
        {
            if (minValue > calculator(list[i]))
            {
                minValue = calculator(list[i]);
                minIndex = i;
            }
        }

        return list[minIndex];
    }

    /// <summary>
    /// Same steps as MyMin with the comparison reversed; the earliest of equal maxima wins.
    /// </summary>
    public static T MyMax<T>(this List<T> list, Func<T, float> calculator)
    {
        float maxValue = calculator(list[0]);
        int maxIndex = 0;
        for (int i = 1; i < list.Count; i++)
        {
            if (maxValue < calculator(list[i]))
            {
                maxValue = calculator(list[i]);
                maxIndex = i;
            }
        }

        return list[maxIndex];
    }

    /// <summary>
    /// count -1 means the whole list; otherwise only the first count items are summed, so count 2
    /// over values 1, 2, 3 gives 3.
    /// </summary>
    public static float MySum<T>(this List<T> list, Func<T, float> calculator, int count = -1)
    {
        if (count == -1)
        {
            count = list.Count;
        }

        float sum = 0;

        for (int i = 0; i < count; i++)
        {
            sum += calculator(list[i]);
        }

        return sum;
    }

    public static bool HasMatch<T>(this List<T> list, Func<T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first match, removing it when asked, or default(T) when nothing matches.
    /// </summary>
    public static T GetMatch<T>(this List<T> list, Func<T, bool> comparer, bool remove = false)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i]))
            {
                T t = list[i];

                if (remove)
                {
                    list.RemoveAt(i);
                }

                return t;
            }
        }

        return default(T);
    }

    /// <summary>
    /// With remove, i steps back after each removal so no element is skipped.
    /// </summary>
    public static List<T> GetMatches<T>(this List<T> list, Func<T, bool> comparer, bool remove = false)
    {
        List<T> matches = new List<T>();

        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i]))
            {
                T t = list[i];

                if (remove)
                {
                    list.RemoveAt(i);
                    i--;
                }

                matches.Add(t);
            }
        }

        return matches;
    }

    /// <summary>
    /// Returns only the first matching pair, as [item from list0, item from list1], or an empty
    /// list. With remove, both items are taken out of their lists.
    /// </summary>
    public static List<T> GetMatches<T>(this List<T> list0, List<T> list1, Func<T, T, bool> comparer, bool remove = false)
    {
        List<T> matches = new List<T>();

        for (int i = 0; i < list0.Count; i++)
        {
            for (int j = 0; j < list1.Count; j++)
            {
                T t0 = list0[i];
                T t1 = list1[j];

                if (comparer(t0, t1))
                {
                    if (remove)
                    {
                        list0.RemoveAt(i);
                        list1.RemoveAt(j);
                    }

                    matches.Add(t0);
                    matches.Add(t1);

                    return matches;
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Collects every matching pair as a two-item list. Without remove, one list0 item may pair
    /// with several list1 items. With remove, both items leave their lists, the inner loop breaks
    /// and i steps back, so each item is used in at most one pair.
    /// </summary>
    public static List<List<T>> GetMatchesList<T>(this List<T> list0, List<T> list1, Func<T, T, bool> comparer, bool remove = false)
    {
        List<List<T>> matches = new List<List<T>>();

        for (int i = 0; i < list0.Count; i++)
        {
            for (int j = 0; j < list1.Count; j++)
            {
                T t0 = list0[i];
                T t1 = list1[j];

                if (comparer(t0, t1))
                {
                    matches.Add(new List<T> { t0, t1 });

                    if (remove)
                    {
                        list0.RemoveAt(i--);
                        list1.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Returns the index of the first match, or -1.
    /// </summary>
    public static int GetMatchIndex<T>(this List<T> list, Func<T, bool> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer(list[i]))
            {
                return i;
            }
        }

        return -1;
    }
}
