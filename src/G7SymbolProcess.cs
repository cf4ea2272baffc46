/*
 * Turns a server spin result into board lists in _mainGame.gameData and, when symbol 8 appears,
 * builds the wild display data. processG7SymbolList unboxes each column and, once isHasWild is
 * raised, calls processWildSymobl, which keeps one random wild as the base, marks the rest -1 and
 * rolls replacement symbols per column from the format tables. processG7FreeGameData separately
 * unpacks the free-game total, line wins and three symbol layers per spin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class G7SymbolProcess  {
	G7MainGame _mainGame;
	public G7SymbolProcess(G7MainGame game)
	{
		this._mainGame = game;
	}

	/// <summary>
	/// isHasWild is only ever set to true here, never cleared.
	/// </summary>
	public void processG7SymbolList(List<object> o_symbolList)
	{
		// 抽到的盤面
		_mainGame.gameData.spinSymbolResultList = new List<List<int>>();
		_mainGame.gameData.spinSymbolWildList = new List<List<int>>();
		// results[1] 盤面
		// ex : [[3,3,12,12],[11,11,6,6],[9,2,7,8],[5,9,10,12],[10,11,8,5]...]
		for(int c = 0 ; c < o_symbolList.Count ; c ++)
		{
			List<int> column = ((List<object>)o_symbolList[c]).ConvertAll(delegate(object s)
			{
				// Boxed numbers are unboxed as long before narrowing; a direct (int) unbox of a
				// boxed long throws InvalidCastException.
				return (int)(long)s;
			});
			//條符號是否存在
			if(column.Contains(8))
			{
				_mainGame.isHasWild = true;
			}

			_mainGame.gameData.spinSymbolResultList.Add(column);
		}
		if(_mainGame.isHasWild)
		{
			processWildSymobl();
		}
	}

	/// <summary>
	/// Uses the flat index column*4+row, so each column is taken as four rows tall: column 1, row 2
	/// is index 6.
	/// </summary>
	private void processWildSymobl()
	{
		List<List<int>> resultList = _mainGame.gameData.spinSymbolResultList;
		List<int> flatSymbolList = new List<int>();
		List<int> wildIndexList = new List<int>();
		for(int c = 0 ; c < resultList.Count ; c++)
		{
			List<int> column = resultList[c];
			for(int row = 0 ; row < column.Count ; row++)
			{
				int symbol = column[row];
				if(symbol == 8)
				{
					wildIndexList.Add(c * 4 + row);
				}
				flatSymbolList.Add(symbol);
			}
		}

		// One wild position is chosen uniformly as the base that the other wilds point to.
		int wildBase = wildIndexList[UnityEngine.Random.Range(0, wildIndexList.Count)];
		_mainGame.gameData.wildShowInfo["WildBase"] = wildBase;
		// Every wild becomes -1 and then the base is restored to 8; for example, wilds at 1, 2 and
		// 5 with base 2 give [x,-1,8,x,x,-1,...].
		for(int i = 0 ; i < flatSymbolList.Count ; i++)
		{
			if(flatSymbolList[i] == 8)
			{
				flatSymbolList[i] = -1;
			}
		}
		flatSymbolList[wildBase] = 8;
		_mainGame.gameData.wildShowInfo["SymbolList"] = flatSymbolList;

		List<int> noSymbolList = new List<int>();
		// Each block of four flat cells is one column, and its -1 cells form a key such as "0110"
		// for wilds in rows 1 and 2.
		for(int start = 0 ; start < flatSymbolList.Count ; start += 4)
		{
			List<int> wildColumn = new List<int>();
			string format = string.Empty;
			for(int row = 0 ; row < 4 ; row++)
			{
				int symbol = flatSymbolList[start + row];
				format += (symbol == -1) ? "1" : "0";
				wildColumn.Add(symbol);
			}

			// A key with no rate entry leaves the column as it stands.
			if(!_mainGame.gameData.WildFormatRateDict.ContainsKey(format))
			{
				_mainGame.gameData.spinSymbolWildList.Add(wildColumn);
				continue;
			}

			int columnIndex = start / 4;
			List<int> rateList = _mainGame.gameData.WildFormatRateDict[format];
			List<List<int>> formatList = _mainGame.gameData.WildFormatDict[format];
			// Picks a pattern by cumulative percentages: with rates [30,70], a roll of 45 passes
			// 30 and stops at 100, so pattern 1 is chosen. A roll above the total picks nothing
			// and leaves the column unchanged.
			int rateRand = UnityEngine.Random.Range(0, 100);
			int rateSum = 0;
			for(int f = 0 ; f < rateList.Count ; f++)
			{
				rateSum += rateList[f];
				if(rateRand > rateSum)
				{
					continue;
				}

				List<int> pattern = formatList[f];
				for(int row = 0 ; row < pattern.Count ; row++)
				{
					// Mark 1 fills one cell with a symbol from 4 to 6, because Range's int upper
					// bound is exclusive. Mark 2 covers this row and the next as a pair. Any other
					// mark keeps the cell's flat value.
					int mark = pattern[row];
					if(mark == 1)
					{
						wildColumn[row] = UnityEngine.Random.Range(4, 7);
					}
					else if(mark == 2)
					{
						int rd = UnityEngine.Random.Range(0, 100);
						// A pair starting at row 0 or 2 turns on the roll: 0–12 gives two 4–6
						// symbols, 13–36 gives a matching 0–2 pair, and 37–99 gives one 0–2 symbol
						// beside one 4–6 symbol.
						if(row == 0 || row == 2)
						{
							if(rd <= 12)
							{
								wildColumn[row] = UnityEngine.Random.Range(4, 7);
								wildColumn[row + 1] = UnityEngine.Random.Range(4, 7);
							}
							else if(rd <= 36)
							{
								int pairSymbol = UnityEngine.Random.Range(0, 3);
								wildColumn[row] = pairSymbol;
								wildColumn[row + 1] = pairSymbol;
								// A pair holding 0–2 symbols also overwrites both cells of the
								// real result grid with 12.
								_mainGame.gameData.spinSymbolResultList[columnIndex][row] = 12;
								_mainGame.gameData.spinSymbolResultList[columnIndex][row + 1] = 12;
							}
							else
							{
								int singleSymbol = UnityEngine.Random.Range(0, 3);
								if(row == 0)
								{
									wildColumn[row] = singleSymbol;
									wildColumn[row + 1] = UnityEngine.Random.Range(4, 7);
									// NoSymbolList keeps the flat index of the cell that got the
									// 4–6 symbol in a split pair. That is the second cell for a
									// pair at row 0 and the first cell for a pair at row 2.
									noSymbolList.Add(start + 1);
								}
								else
								{
									noSymbolList.Add(start + 2);
									wildColumn[row] = UnityEngine.Random.Range(4, 7);
									wildColumn[row + 1] = singleSymbol;
								}
								_mainGame.gameData.spinSymbolResultList[columnIndex][row] = 12;
								_mainGame.gameData.spinSymbolResultList[columnIndex][row + 1] = 12;
							}
						}
						else if(row == 1)
						{
							// A pair at row 1 has no split case: 0–40 gives two 4–6 symbols and
							// 41–99 gives a matching 0–2 pair.
							if(rd <= 40)
							{
								wildColumn[1] = UnityEngine.Random.Range(4, 7);
								wildColumn[2] = UnityEngine.Random.Range(4, 7);
							}
							else
							{
								int pairSymbol = UnityEngine.Random.Range(0, 3);
								wildColumn[1] = pairSymbol;
								wildColumn[2] = pairSymbol;
								_mainGame.gameData.spinSymbolResultList[columnIndex][row] = 12;
								_mainGame.gameData.spinSymbolResultList[columnIndex][row + 1] = 12;
							}
						}
						// Skips the pair's second row, so a mark in that position of the pattern
						// is ignored.
						row++;
					}
				}
				break;
			}
			_mainGame.gameData.spinSymbolWildList.Add(wildColumn);
		}
		_mainGame.gameData.wildShowInfo["NoSymbolList"] = noSymbolList;
	}


	/// <summary>
	/// Spin count comes from FreeGameLineWinSymbolList, and the other three lists are read by the
	/// same spin index.
	/// </summary>
	public void processG7FreeGameData(Dictionary<string,object> data)
	{
		_mainGame.gameData.freeGameInfo.TotalWin =(long) data["FreeGameTotalWin"];

		_mainGame.gameData.freeGameInfo.SymbolList = new List<Dictionary<int,List<List<int>>>>();
		_mainGame.gameData.freeGameInfo.SpinLineInfo = new List<Dictionary<int,G7LineInfo>>();
		List<object> FreeGameLineWinSymbolListOBJ = (List<object>)data["FreeGameLineWinSymbolList"];
		List<object> FreeGameSymbolListOBJ = (List<object>)data["FreeGameSymbolList"];
		List<object> FreeGameLineWinOBJ = (List<object>)data["FreeGameLineWinList"];
		List<object> FreeGameLineWinCountListOBJ = (List<object>)data["FreeGameLineWinCountList"];
		for(int spintTime = 0; spintTime < FreeGameLineWinSymbolListOBJ.Count; spintTime++)
		{
			// 線倍獎金
			List<object> iFreeGameLineWinOBJ = (List<object>)FreeGameLineWinOBJ[spintTime];
			// 線倍連線符號
			List<object> iFreeGameLineWinSymbolListOBJ = (List<object>)FreeGameLineWinSymbolListOBJ[spintTime];
			// 線倍連線個數
			List<object> iFreeGameLineWinCountListOBJ = (List<object>)FreeGameLineWinCountListOBJ[spintTime];
			Dictionary<int,G7LineInfo> lineInfo = new Dictionary<int, G7LineInfo>();
			// Lines whose win symbol is -1 are left out, so the map holds only winning line
			// indexes, counted from 0.
			for(int c = 0; c < _mainGame.lineCtrl.getLineCount(); c++)
			{
				if((long)iFreeGameLineWinSymbolListOBJ[c] != -1)
				{
					//取得remark
					//<線的編號(從0開始起), 連線個數, 獎金, symbol>
					G7LineInfo lineRemarkData = new G7LineInfo();
					lineRemarkData.WinCount =(int) (long) iFreeGameLineWinCountListOBJ[c];
					lineRemarkData.WinMoney =(long) iFreeGameLineWinOBJ[c];
					lineRemarkData.WinSymbol =(int) (long) iFreeGameLineWinSymbolListOBJ[c];
					lineInfo.Add(c,lineRemarkData);
				}
			}
			_mainGame.gameData.freeGameInfo.SpinLineInfo.Add(lineInfo);



			List<List<int>> spinResultReal = new List<List<int>>();
			List<List<int>> SymbolL0 = new List<List<int>>();
			List<List<int>> SymbolL1 = new List<List<int>>();
			List<List<int>> spinResult = new List<List<int>>();
			Dictionary<int,List<List<int>>> col1 = new Dictionary<int, List<List<int>>>();
			List<object> iFreeGameSymbolListOBJ =(List<object>) FreeGameSymbolListOBJ[spintTime];
			// The first value of the spin's first column is removed from {0,1,2,3}: a value of 2
			// leaves {0,1,3} as the pool for random filler. Any value outside 0 to 3 makes
			// RemoveAt throw.
			long SymbolLo = (long)((List<object>)iFreeGameSymbolListOBJ[0])[0];
			List<int> oriArray = new List<int>(){0,1,2,3};
			oriArray.RemoveAt((int)SymbolLo);
			for(int c = 0; c < iFreeGameSymbolListOBJ.Count ; c++)
			{
				//取得symbolList
				List<int> symbolList = ((List<object>)iFreeGameSymbolListOBJ[c]).ConvertAll(delegate(object s)
				{
					return Int32.Parse(((long)s).ToString());
				});
				// The first column goes unchanged into all three layers as the same list object.
				if(c == 0)
				{
					SymbolL0.Add(symbolList);
					SymbolL1.Add(symbolList);
				}
				else
				{
					List<int> fakeArray = new List<int>();
					List<int> singleSpinResult = new List<int>();

					// Layer 0 is built in pairs. Each pair repeats either the real value at its
					// first position or a random pool symbol, with even chance, so a column of 4
					// gives two pairs.
					for(int col = 0; col < symbolList.Count ; col++)
					{
						int value = symbolList[col];
						int rd = UnityEngine.Random.Range(0,2);
						if(rd == 0)
						{
							fakeArray.Add(value);
							fakeArray.Add(value);
							col++;
						}
						else
						{
							int rd2 = UnityEngine.Random.Range(0,oriArray.Count);
							fakeArray.Add(oriArray[rd2]);
							fakeArray.Add(oriArray[rd2]);
							col++;
						}
					}

					// Layer 1 keeps the layer 0 cells that equal the removed symbol and refills
					// the rest in pairs from the real column or the pool. Because the pool lacks
					// that symbol, such a match can only come from a copied real value.
					for(int colA = 0; colA < fakeArray.Count ; colA++)
					{
						int value = fakeArray[colA];
						if(value == SymbolLo)
						{
							singleSpinResult.Add(value);
						}
						else
						{
							int value2 = symbolList[colA];
							int rd = UnityEngine.Random.Range(0,2);
							if(rd == 0)
							{
								singleSpinResult.Add(value2);
								singleSpinResult.Add(value2);
								colA++;
							}
							else
							{
								int rd2 = UnityEngine.Random.Range(0,oriArray.Count);
								singleSpinResult.Add(oriArray[rd2]);
								singleSpinResult.Add(oriArray[rd2]);
								colA++;
							}
						}
					}
					SymbolL0.Add(fakeArray);
					SymbolL1.Add(singleSpinResult);
				}
				spinResult.Add(symbolList);

			}
			col1[0] = SymbolL0;
			col1[1] = SymbolL1;
			col1[2] = spinResult;
			_mainGame.gameData.freeGameInfo.SymbolList.Add(col1);
		}
	}

}
