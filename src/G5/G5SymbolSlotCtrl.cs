/*
 * Drives a grid of G5SymbolCell reels through each spin. initUI collects the cells in hierarchy
 * order and pairs them, by index, with animation, listen-frame and special-frame objects.
 * startSpin starts every cell, and stopSpin waits out a minimum spin time before it analyses the
 * server result and stops the cells one at a time through stopAllSymbol, while notifyStopEnd
 * counts the stopped cells. When one symbol fills at least seven cells, the first stop shows a
 * faked list that hides the surplus, and two respins then reveal more until the real result lands.
 * endSpin finally hands control back to the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace G5
{
	
	public class G5SymbolSlotCtrl : SymbolSlotCtrl
	{
	    /// <summary>
	    /// A symbol counted at least this many times triggers the special sequence, and the first
	    /// stop of that sequence shows exactly this many of it.
	    /// </summary>
	    private const int SPECIAL_MATCH_CONDITION = 7; 
		/// <summary>
		/// _specialFlag values up to this one still start another respin: 1 after analysis, 2
		/// during the first respin (faked list) and 3 during the second, which stops on the real
		/// list.
		/// </summary>
		private const int SPECIAL_RESPIN_TIMES = 2;	
		public G5MainGame mainGame;		
		/// <summary>
		/// Set from startSpin until endSpin; while it is set, Update calls every cell's run() each
		/// frame.
		/// </summary>
		private bool _spinFlag;
		private int _stopCount = 0;
		private bool _stopAllFinish = false;
		private bool _spinAllStarted;				
	    /// <summary>
	    /// 0 means a normal spin; see SPECIAL_RESPIN_TIMES for the values used in the special
	    /// sequence.
	    /// </summary>
	    private int _specialFlag = 0;
	    /// <summary>
	    /// Server result; _curStopSymbolList is whichever list, real or faked, the cells were last
	    /// told to stop on.
	    /// </summary>
	    private List<int> _realSymbolList;
	    private List<int> _curStopSymbolList;
	    private int _biggestSymbolId;
	    /// <summary>
	    /// Change count of the latest createDiffrentList call; reSpinForSpecial uses it to bound
	    /// its random reveal.
	    /// </summary>
	    private int _lastSpMinimum;
	    private float _spintStartTime;
	    /// <summary>
	    /// Symbol ids 9 and 8; a nearly completed line of either makes checkListenRequire return 2.
	    /// </summary>
	    private readonly List<int> ListenRequireTable = new List<int>(){0x9, 0x8};
	    private List<G5SymbolCell> _cellList = new List<G5SymbolCell>();
		
		private G5Audio.Sound_Type[] _eventSoundList = new G5Audio.Sound_Type[] {
			G5Audio.Sound_Type.EventSymbolShow0,
			G5Audio.Sound_Type.EventSymbolShow1,
			G5Audio.Sound_Type.EventSymbolShow2
		};
		
		/// <summary>
		/// Next indexes into _eventSoundList for stops on symbol 9 and symbol 8; both reset at
		/// every stopAllSymbol.
		/// </summary>
		private int _bonusSoundId = 0;	
		private int _jpSoundId = 0;
		
		void Start() {
			initUI();
		}
		
		void Update() {
			if (_spinFlag ) {
				for (int i = 0; i < _cellList.Count; i++) {
					_cellList[i].run();
				}
			}
		}
		
		internal void initUI() {
			// The cell order set here is the index used by every lookup below and by the result
			// lists, so the AnimSlot, listen_all and overall children must follow the same order.
			initFindSymbolCell(transform);
			// init animSlotCell
			int slotIdx = 0;
			Transform animSlots = transform.parent.Find("AnimSlot");
			for (int i = 0; i < animSlots.childCount; i++) {
				Transform eachAnimSubSlot = animSlots.GetChild(i);
				for (int j = 0; j < eachAnimSubSlot.childCount; j++) {
					_cellList[slotIdx++].setAnimTrans(eachAnimSubSlot.GetChild(j));
				}
			}
			// listen frames
			Transform listenAll = transform.parent.Find("listen_all");
			for (int i = 0; i < listenAll.childCount; i++) {
				_cellList[i].setListenFrame(listenAll.GetChild(i).gameObject);
			}
			
			// special frames
			Transform overallAll = transform.parent.Find("overall");
			for (int i = 0; i < overallAll.childCount; i++) {
				_cellList[i].setSpecialFrame(overallAll.GetChild(i).gameObject);
			}
		}
		
		/// <summary>
		/// Depth-first search: a child that holds a G5SymbolCell is taken and not searched further,
		/// and any other child with children is searched recursively.
		/// </summary>
		private void initFindSymbolCell(Transform self) {
			for (int i = 0; i < self.childCount; i++) {
                Transform iChild = self.GetChild(i); 
                G5SymbolCell cell = iChild.GetComponent<G5SymbolCell>();
				if (cell != null) {
					cell.setControl(this, _cellList.Count);
					_cellList.Add(cell);
				} else if(iChild.childCount > 0) {
					initFindSymbolCell(iChild);
				}
			}
		}

		public override IEnumerator startSpin() {
			_spinFlag = true;
			_stopAllFinish = false;
			_stopCount = 0;
			_spinAllStarted = false;
			_specialFlag = 0;
			yield return null;
			for (int i = 0; i < _cellList.Count; i++) {
				_cellList[i].startSpin();
			}
			// stopSpin polls this flag, so it cannot go on until every cell has been started.
			_spinAllStarted = true;
		    _spintStartTime = Time.time;
		}
		
		public override IEnumerator stopSpin( List<object> srcSymbolList ) {
		    // Polls every 0.1 s until all cells have started and at least 1.2 s have passed since
		    // then, which gives every spin a minimum visible length.
		    while (!_spinAllStarted || Time.time < (_spintStartTime + 1.2f)) {
				yield return new WaitForSeconds(0.1f);
			}			
			// Each element is unboxed as long and then narrowed, so an element of any other boxed
			// type throws InvalidCastException.
			_realSymbolList = srcSymbolList.ConvertAll(new System.Converter<object, int>(x => (int)((long)x)) );
			this.analysisSymbolList();
            Debug.Log("停止轉輪 specialFlag:" + _specialFlag);
		    if (_specialFlag > 0)
		    {
		        // Example with 15 cells and 9 copies of the top symbol: minimum is 15 - 7 = 8, so
		        // the 6 other positions plus 2 random top-symbol positions are replaced, and
		        // exactly 7 copies show on the first stop.
		        List<int> changeList = this.createDiffrentList(_realSymbolList, _biggestSymbolId, _realSymbolList.Count - SPECIAL_MATCH_CONDITION );
                StartCoroutine(stopAllSymbol(this.createFakeSymbolList(_realSymbolList, changeList , _biggestSymbolId)));
            }
		    else
		    {
                StartCoroutine(stopAllSymbol(_realSymbolList));
            }
		}
		
		//************************************ 特殊轉輪 ************************************
		/// <summary>
		/// 分析轉輪結果 偵測特殊轉動模式
		/// </summary>
		private void analysisSymbolList() {
			int listLen = _realSymbolList.Count;
            Dictionary<int , int> numDic = new Dictionary<int,int>();
            int maxSymbolId = -1;
			for (int i = 0; i < listLen; i++) {
				int id = _realSymbolList[i];
				if (numDic.ContainsKey(id)) {
                    numDic[id] ++ ;
				} else {
                    numDic[id] = 1;
				}
                // The leader changes only when a count strictly exceeds the current leader's, so
                // on a tie the symbol that reached that count first wins.
                if (maxSymbolId < 0 || numDic[id] > numDic[maxSymbolId]) {
					maxSymbolId = id;
				}
			} 
			var hasOverallFlag = numDic[maxSymbolId] >= SPECIAL_MATCH_CONDITION;
		    _specialFlag = hasOverallFlag ? 1 : 0;
		    _biggestSymbolId = maxSymbolId;
		}


	    private List<int> createDiffrentList(List<int> symbolList, int biggestSymbolId, int minimum)
	    {
	        Debug.Log("取得非同差異清單 :" + minimum);
	        _lastSpMinimum = minimum;
	        List <int> changeList = new List<int>();
			int len = symbolList.Count;
			// Every position where the real result is not the top symbol is always replaced, so
			// only real top-symbol cells are ever chosen beyond these.
			for (int i = 0; i < len; i++) {
				if (_realSymbolList[i] != biggestSymbolId ) {
					changeList.Add(i);
				} 
			}
			// When given an earlier faked list, positions that were already hidden there are
			// reused first, scanning from the end, so those cells stay hidden.
			if (_realSymbolList != symbolList) {
				for (int i = len - 1; i >= 0 && changeList.Count < minimum; i--) {
					if (symbolList[i] != biggestSymbolId  && ! changeList.Contains(i)) {
						changeList.Add(i);
					}
				}
			}
			// Any shortfall is filled with top-symbol positions, stepping forward with wraparound
			// from a random start to skip positions already taken.
			while (changeList.Count < minimum ) {
				int randomIdx = Random.Range(0, len);
				while (symbolList[randomIdx] != biggestSymbolId || changeList.Contains(randomIdx) ) {
					randomIdx = (randomIdx + 1 ) % len; 
				}
				changeList.Add(randomIdx);
			}
			return changeList;
		}
	    
	    private List<int> createFakeSymbolList(List<int> symbolList, List<int> changeList, int biggestSymbolId)
	    {	
	        // Replacement ids are drawn from 0 up to maximumSymbol - 3.
	        int symbolCounts =mainGame.gameRunData.maximumSymbol - 2;
            // Works on a copy, so _realSymbolList stays intact for the final stop.
            symbolList = symbolList.GetRange(0 , symbolList.Count);
            for (int i = 0; i < changeList.Count; i++) {
                int symbol = Random.Range(0, symbolCounts);
                // Steps forward with wraparound until the id differs from both the top symbol and
                // the id being replaced.
                while (symbol == biggestSymbolId || symbol == symbolList[changeList[i]]) {
                    symbol = (symbol + 1) % symbolCounts;
                }
                symbolList[changeList[i]] = symbol;
            }
            return symbolList;
		}


	    private IEnumerator stopAllSymbol(List<int> symbolList)
	    {
			_bonusSoundId = 0;
			_jpSoundId = 0;
			_stopCount = 0;
			_curStopSymbolList = symbolList;
            int cellLength = symbolList.Count;
            for (int i = 0; i < cellLength; i++) {
                G5SymbolCell cell = _cellList[i];
                int symbolId = symbolList[i];
                cell.setFinalSymbolId(symbolId);
                // A cell that is not playing counts as stopped at once, with no delay and no event
                // sound.
                if (!cell.isPlay)
                {
                    notifyStopEnd(cell, false);
                    continue;
                }
                if (!cell.isListening)
                {
                    // 2 lights the listen frame and vibrates the phone; 1 adds a 0.5 s pause
                    // first.
                    int listen = this.checkListenRequire(i, symbolList);                    
                    if (listen == 2)
                    {
                        cell.showListenFrame(true);
                        Fantasy.instance.phoneVibrate(); 
                    }
                    else if (listen == 1)
                    {
                        yield return new WaitForSeconds(0.5f);                       
                    }
                }
                // A listening cell spins 2 s longer before it stops; other cells stop 0.35 s
                // apart.
                yield return new WaitForSeconds(cell.isListening ? 2f: 0.35f);
                cell.stopSpin();
            }
        }
	    
	    /// <summary>
	    /// For each line whose last entry is this cell, the line's middle cells are compared with
	    /// its first cell; for example, line {0,5,10} checked at index 10 counts only if cell 5
	    /// matches cell 0. Returns 2 at once for symbol 8 or 9, 1 if some other line matched and 0
	    /// otherwise.
	    /// </summary>
	    private int checkListenRequire(int index, List<int> symbolList)
	    {
	        int[][] lines = mainGame.gameRunData.LineIndexList;
	        int warningCheck = 0;
	        for (int i = 0; i < lines.Length; i++)
	        {
	            int[] each = lines[i];	            
	            if ((int)each[each.Length - 1] == index  )
	            {
					int symbol = (int)((long)symbolList[(int)each[0]]);
					int sameCount = 0;
	                // Counts backward from the second-to-last entry and stops at the first
	                // mismatch, so sameCount reaches each.Length - 2 only when all middle cells
	                // match.
	                for (int k = each.Length - 2; k > 0; k--)
	                {
						if ((int)((long)symbolList[(int)each[k]]) == symbol)
	                    { sameCount++;}
                        else
                        { break;}
	                }
					
					if (sameCount >= each.Length - 2) {
						if (ListenRequireTable.Contains(symbol)) {
							return 2;
						} else {
							warningCheck = 1;
						}
					};
	            }
	        }
	        return warningCheck;
	    }

	    public override void destroyAllAnim() {
			for (int i = 0; i < _cellList.Count; i++) {
				_cellList[i].clearSymbolAnim();
			}
		}
		
		/// <summary>
		/// Animates the first count cells of the given line.
		/// </summary>
		public override void showAnim(int lineIdx, int count) {
			int[] checkLines = mainGame.gameRunData.LineIndexList[lineIdx];
			for (int i = 0; i < count; i++) {
				int cellIdx = checkLines[i];
				_cellList[cellIdx].showSymbolAnim();
			}
		}
		
		public override bool chkIsFinishAll() {
			return _stopAllFinish;
		}
		
		//************************************ 特殊轉動後 ************************************
		
		internal void notifyStopEnd(G5SymbolCell cell, bool hasMove = true) {
			_stopCount ++;
		    // During respins (flag 2 or more), a top-symbol cell that stops gets its special frame
		    // instead of any sound.
		    if (_specialFlag >= SPECIAL_RESPIN_TIMES  && cell.symbolId == _biggestSymbolId && !cell.isSpecialMode)
		    {
                cell.showSpecialFrame(true);
            }
		    else
		    {
                if (hasMove) {
                    // Symbols 9 and 8 cycle through the three event sounds with separate counters,
                    // then animate after 0.3 s or 0.5 s.
                    switch (cell.symbolId) {
                        case 9: //播放音效
                            mainGame.gameAudio.playSound(_eventSoundList[_bonusSoundId], true);                        
                            _bonusSoundId = (_bonusSoundId +1 ) % _eventSoundList.Length;
                            cell.showSymbolAnimInTime(0.3f);
                            break;
                        case 8:
                            mainGame.gameAudio.playSound(_eventSoundList[_jpSoundId], true);                        
                            _jpSoundId = (_jpSoundId +1 ) % _eventSoundList.Length;
                            cell.showSymbolAnimInTime(0.5f);
                            break;
                        default:
                            break;
                    }
                }
            }
            
			if (_stopCount >= _cellList.Count) {
                if (_specialFlag > 0) {
                    // Flags 1 and 2 are incremented and start a respin; flag 3 clears the special
                    // frames and ends the spin.
                    if (_specialFlag <= SPECIAL_RESPIN_TIMES  ) {
                        _stopCount = 0;
                        _specialFlag ++;
                        StartCoroutine(reSpinForSpecial());
                    } else {
                        _specialFlag = 0;
                        for (int i = 0; i < _cellList.Count; i++) {
                            _cellList[i].showSpecialFrame(false);
                        }
                        this.endSpin();
                    }

                }
                else
                {
                    this.endSpin();   
                }
			}
		}
	    
	    private IEnumerator reSpinForSpecial()
	    {
            // Only the first respin (flag 2) plays the respin sound and frames the top-symbol
            // cells of the previous stop, 0.05 s apart.
            if (_specialFlag <= SPECIAL_RESPIN_TIMES )
	        {
	            mainGame.gameAudio.playSound(G5Audio.Sound_Type.ReSpinSound, true);
                yield return new WaitForSeconds(0.3f);
                for (int i = 0; i < _cellList.Count; i++)
                {
                    if (_cellList[i].isSpecialMode) continue;
                    if (_curStopSymbolList[i] == _biggestSymbolId)
                    {
                        yield return new WaitForSeconds(0.05f);                    
                        _cellList[i].showSpecialFrame(true);
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
            
            // Only cells that are not showing the top symbol restart, each with its listen frame
            // lit.
            for (int i = 0; i < _cellList.Count; i++) {
                if (_cellList[i].symbolId != _biggestSymbolId) {
                    _cellList[i].startSpin();
                    _cellList[i].showListenFrame(true);
                }
			}
            yield return new WaitForSeconds(0.5f);
            
            if (_specialFlag <= SPECIAL_RESPIN_TIMES  ) 
	        {
                // delta lies in 1.._lastSpMinimum; since every real non-top position is still
                // replaced, between SPECIAL_MATCH_CONDITION and the real count of the top symbol
                // show after this stop.
                int delta = Random.Range(1, _lastSpMinimum+1);
                List<int> changeList = this.createDiffrentList(_curStopSymbolList, _biggestSymbolId, delta);
                StartCoroutine(stopAllSymbol(this.createFakeSymbolList(_realSymbolList, changeList, _biggestSymbolId)));
			}
            else
            {
                // The second respin stops on the real result.
                StartCoroutine(stopAllSymbol(_realSymbolList));	                
                
            }

        }

	    private void endSpin()
	    {
			// chkIsFinishAll reports this flag; both lists are cleared before the main game is
			// notified.
			_stopAllFinish = true; 
			_spinFlag = false;
			_stopCount = 0;
			_curStopSymbolList = null;
			_realSymbolList = null;
			
			mainGame.onSpinSymbolStop();
		}
		
		public override void addAnimByIdx(int idx , int cellIindex,G5SymbolType symbolType) {
			_cellList[cellIindex].showSymbolAnim();
		}
		
	}
}
