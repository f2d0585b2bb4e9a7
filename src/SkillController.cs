/*
 * Skill progress singleton: AddStep adds steps to every skill of the given type and converts them
 * into levels and available skill points.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillController : MonoBehaviour
{
    [System.Serializable]
    public class Skill
    {
        public Skills skillType;
        public int level;
        public int steps;
    }

    private static SkillController _instance;
    public static SkillController Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<SkillController>();
            return _instance;
        }
    }

    public List<Skill> skills;
    public int availibleSkills;
    public float healthCounter;
    public float energyCounter;
    public float starveCounter;

    public void AddStep(Skills type, int count)
    {
        foreach (Skill s in skills)
        {
            if (s.skillType != type)
                continue;
            s.steps += count;
            // A level costs (level+1)·10 steps, and leftovers carry over: at level 0, adding 25
            // gives level 1 with 15 steps, short of the 20 needed next.
            while (s.steps >= (s.level + 1) * 10)
            {
                s.steps -= (s.level + 1) * 10;
                s.level++;
                availibleSkills++;
            }
        }
    }
}
