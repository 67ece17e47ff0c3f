/*
 * Keeps a running point total, reset at Start, and raises the stored HIGHSCORE preference whenever
 * the total goes past it.
 */
using System;
using System.Linq;
using Codevember16;
using UnityEngine;

namespace Codevember16 {
  public class ScoreCounter : MonoBehaviourSingleton<ScoreCounter> {
    private int _points = 0;

    public int Points {
      get { return _points; }
    }

    /// <summary>
    /// Indexed by EScoreType value: FullLevel gets 10 and IntermediateGoal gets 5.
    /// </summary>
    private int[] _scoreTypePoints = new int[] { 10, 5 };

    public enum EScoreType {
      FullLevel,
      IntermediateGoal
    }

    private void Start() {
      ResetScore();
    }

    public void ResetScore() {
	    _points = 0;
    }

    public void AwardScore(EScoreType type, int triesCount) {
      var delta = 0;
      switch (type) {
        case EScoreType.FullLevel:
          // A full level pays 10 minus the tries count but never less than 1. So 3 tries gives 7,
          // and 12 tries gives 1.
          delta = Math.Max(1, _scoreTypePoints[(int)type] - triesCount);
          break;
        case EScoreType.IntermediateGoal:
          delta = _scoreTypePoints[(int)type];
          break;
      }

      _points += delta;
        if (_points > PlayerPrefs.GetInt("HIGHSCORE"))      //falls der punktestand die high score übertrifft
        {
            PlayerPrefs.SetInt("HIGHSCORE", _points);       //wird der punktestand zur high score
        }
    }
  }
}
