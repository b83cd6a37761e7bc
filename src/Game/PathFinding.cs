/*
 * Finds a route across the battle grid GameManager.BattleManager.Spielfeld from a start tile to a
 * target tile. It moves only in the four orthogonal directions, through tiles whose
 * MovementBlockedEnemies is 0, and the second method also requires IsRoad on every tile it enters.
 * Both methods grow many candidate paths in the shared Paths list, one tile per pass. Each grid
 * Field records the step count (Steps) and the path list (CurrentPath) that reached it, so a tile
 * is taken over only by a path that gets there in fewer steps. On success the out list runs from
 * the first step after the start to the target. Each call first resets Steps and CurrentPath on
 * every Field, so each search overwrites the per-tile data of the one before.
 */
using System;
using System.Collections.Generic;
using Selnotor.Harvest.Game;
using UnityEngine; 
using Selnotor.Harvest.Management; 
using System.Linq;

namespace Selnotor.Harvest.Game
{
    public class PathFinding
    {
        /// <summary>
        /// Working set of candidate paths for the current search. It is replaced at the start of
        /// each call and its outer list is emptied at the end, so between calls it holds no paths.
        /// It stays null before the first call, because the constructor sets nothing. The inner
        /// lists survive that emptying, including the one returned as GloriousPath.
        /// </summary>
        public List<List<Vector2>> Paths;

        /// <summary>
        /// Sets no state; the search methods build everything they need on each call.
        /// </summary>
        public PathFinding()
        {
            


        }

        /// <summary>
        /// Start and target are x/y indices into Spielfeld, and the start is assumed to lie inside
        /// it. The start tile's own blocking is never checked. Returns true once a path reaches the
        /// target. Returns false, with GloriousPath left empty, when every candidate path has died
        /// out. A target outside the level is never matched, so such a search runs until all paths
        /// die.
        /// </summary>
        public bool findPathNPCs(int targetPosX, int targetPosY, int startPosX, int startPosY, out List<Vector2> GloriousPath, NPC currentUnit = null)
        {

            // Stays this empty list when nothing is found, because every later assignment to
            // GloriousPath happens only together with found = true.
            GloriousPath = new List<Vector2>();
            Paths = new List<List<Vector2>>();



            Field tempField;
            // Resets the whole array (GetLength, not the level size). Each tile gets a new empty
            // list rather than a Clear() of the old one. This matters because the search later
            // calls Clear() on a tile's CurrentPath; if that were still a list handed out by an
            // earlier call, the earlier caller's path would be emptied.
            for (int i = 0; i < GameManager.BattleManager.Spielfeld.GetLength(0); i++)
            {
                for (int i2 = 0; i2 < GameManager.BattleManager.Spielfeld.GetLength(1); i2++)
                {
                    tempField = GameManager.BattleManager.Spielfeld[i, i2];
                    // Marks the tile as not reached yet, so the first path to arrive passes the
                    // Steps comparison unless it already has 99998 or more tiles.
                    tempField.Steps = 99999;
                    tempField.CurrentPath = new List<Vector2>();
                }
            }

            // Once set, the remaining seed directions are skipped and the while loop ends after
            // its current pass.
            bool found = false;

            // Seed one single-tile path per free orthogonal neighbour of the start. Every step
            // below keeps to the level's size, its last column and row included.
            if (!found && startPosX + 1 < GameManager.BattleManager.CurrentLevelSizeX)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].MovementBlockedEnemies == 0)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX + 1, startPosY);

                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        // Taken before the Add below, but GloriousPath is a reference to the same
                        // list, so the returned path is [target] when the target sits right next
                        // to the start.
                        GloriousPath = Paths[Paths.Count - 1]; 
                        
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    // The start tile itself is never given a Steps value, so it keeps 99999. If it
                    // is unblocked, a path can step back onto it: with start (2,2), seed [(3,2)]
                    // can grow to [(3,2),(2,2)].
                    GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].CurrentPath = Paths[Paths.Count - 1];
                }


            }
            // The !found guard skips this neighbour, and the two below, when an earlier neighbour
            // was already the target.
            if (!found && startPosX - 1 >= 0)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].MovementBlockedEnemies == 0)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX - 1, startPosY);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1];
                        
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].CurrentPath = Paths[Paths.Count - 1];
                    
                }


            }

            if (!found && startPosY + 1 < GameManager.BattleManager.CurrentLevelSizeY)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].MovementBlockedEnemies == 0)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX, startPosY + 1);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1]; 
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].CurrentPath = Paths[Paths.Count - 1];
                    
                }


            }
            if (!found && startPosY - 1 >= 0)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].MovementBlockedEnemies == 0)
                {

                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX, startPosY - 1);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1];  
                        
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].CurrentPath = Paths[Paths.Count - 1];
                    
                }


            }

            int counter = 0;

            // Each pass expands the last tile of every live path once, so all paths grow by one
            // tile per pass, like a breadth-first wave. The loop ends when a pass reaches the
            // target or when no non-empty path is left.
            while (!found)
            {
                counter++;
                //pathbuilding
                int shortestArray = 0;
                // The start index is fixed when the for loop begins and the walk goes backwards.
                // Forks appended during this pass therefore land beyond it and are first expanded
                // in the next pass.
                for (int x = Paths.Count - 1; x >= 0; x--)
                {

                    List<Vector2> currentPos = Paths[x];

                    // An empty list is a dead path. It was either cleared below as a dead end or
                    // emptied because another path reached its tile in fewer steps.
                    if (currentPos.Count < 1)
                    {
                        continue;
                    }

                    

                    // Counts the paths still alive in this pass; when it stays 0, the check after
                    // the for loop ends the search.
                    shortestArray++;
                    bool addedPath = false;
                    int currentPosCounter = currentPos.Count;
                    // The path's last tile is the one expanded. Its Vector2 holds whole numbers,
                    // so Convert.ToInt32 recovers the grid indices, with y used as the second
                    // array index.
                    int tempPosX = Convert.ToInt32(currentPos[currentPosCounter - 1].x);
                    int tempPosZ = Convert.ToInt32(currentPos[currentPosCounter - 1].y);

                    //rechts
                    if (tempPosX + 1 < GameManager.BattleManager.CurrentLevelSizeX)
                    {
                        // The neighbour is taken only if it is unblocked and its Steps exceeds
                        // currentPos.Count + 1. For example, a 3-tile path reaches the neighbour
                        // as step 4: that beats an unreached tile at 99999, but not one already
                        // reached in 4 or fewer. Because Steps on a tile only ever decreases, each
                        // tile can be taken only a limited number of times, which is what lets the
                        // loop end.
                        if (GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].Steps > currentPos.Count + 1)
                        {
                            // Clears the list recorded on this tile, which is the same object held
                            // in Paths. The slower path that got here first is thereby emptied and
                            // skipped from now on. On an unreached tile this just clears its fresh
                            // empty list.
                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].Steps = currentPos.Count + 1;
                            // Right is tried first, so when it is free it always extends
                            // currentPos in place; addedPath then makes the later directions fork
                            // copies instead.
                            addedPath = true;
                            Vector2 tempVector = new Vector2(tempPosX + 1, tempPosZ);
                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;
                                // GloriousPath and currentPos are the same list, so the Add just
                                // below still puts the target at its end.
                                GloriousPath = currentPos; 
                                
                            }

                            currentPos.Add(tempVector);
                            currentPosCounter = currentPosCounter + 1;

                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].CurrentPath = currentPos;
                        }
                    }

                    //links
                    if (!found && tempPosX - 1 >= 0)
                    {
                        // Left, up and down are guarded by !found, unlike the right step. Once any
                        // path reaches the target, the remaining paths of this pass can still step
                        // right but try no other direction.
                        if (GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX - 1, tempPosZ);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }



                            // If no direction has extended this path yet, the path itself grows;
                            // otherwise the new tile starts a forked copy.
                            if (!addedPath)
                            {

                                // Logs both tiles when the new tile is not a single orthogonal
                                // step from the path's end, meaning more than 1 apart on an axis
                                // or apart on both axes. The logging does not prevent the Add.
                                if (currentPos[currentPos.Count - 1].x - tempVector.x > 1 || currentPos[currentPos.Count - 1].x - tempVector.x < -1 || currentPos[currentPos.Count - 1].y - tempVector.y > 1 || currentPos[currentPos.Count - 1].y - tempVector.y < -1 ||
                                    (currentPos[currentPos.Count - 1].x - tempVector.x > 0 || currentPos[currentPos.Count - 1].x - tempVector.x < 0) && (currentPos[currentPos.Count - 1].y - tempVector.y > 0 || currentPos[currentPos.Count - 1].y - tempVector.y < 0))
                                {
                                    Debug.Log("temppath: " + currentPos[currentPos.Count - 1].x + ", " + currentPos[currentPos.Count - 1].y);
                                    Debug.Log("PROBLEM: " + tempVector.x + ", " + tempVector.y);
                                }

                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath = currentPos;

                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }

                            }
                            else
                            {
                                // The fork copies every tile of currentPos except its last, which
                                // is the tile an earlier direction just appended. The copy
                                // therefore ends at the tile being expanded. With start (2,0) and
                                // path [(2,1)]: right grows it to [(2,1),(3,1)], then left forks
                                // [(2,1),(1,1)].
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                // The tile records the fork, not currentPos, so a later shorter
                                // arrival here empties only the fork.
                                GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath = Paths[Paths.Count - 1];

                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }
                            


                        }

                    }

                    //oben
                    if (!found && tempPosZ + 1 < GameManager.BattleManager.CurrentLevelSizeY)
                    {
                        // Up (+y) follows the same rule as left: it grows the path in place if
                        // nothing was added yet, otherwise it forks.
                        if (GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX, tempPosZ + 1);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }


                            if (!addedPath)
                            {

                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath = currentPos;
                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }
                            }
                            else
                            {
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath = Paths[Paths.Count - 1];
                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }
                        }


                    }

                    //unten
                    if (!found && tempPosZ - 1 >= 0)
                    {
                        // Down (-y) is the last direction tried; after it, addedPath tells whether
                        // this path moved at all in this pass.
                        if (GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX, tempPosZ - 1);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }

                            if (!addedPath)
                            {
                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath = currentPos;
                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }
                            }
                            else
                            {
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath = Paths[Paths.Count - 1];
                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }


                        }


                    }
                    // A path that could take none of its neighbours, because all were blocked, off
                    // the grid or already reached in as few steps, is a dead end. Emptying it
                    // drops it from later passes and from the live count. The tiles it reached
                    // keep their Steps, so other paths can enter them again only in fewer steps.
                    if (!addedPath)
                    {
                        currentPos.Clear();
                    }

                }

                // No path was alive in this pass, so nothing more can be reached and found stays
                // false. A start whose four neighbours are all blocked ends here on the first
                // pass.
                if (shortestArray == 0)
                {

                    break;
                }
            }

            // Empties only the outer list. The list returned as GloriousPath keeps its tiles, and
            // the tiles it added still reference it through CurrentPath until the next search
            // resets them.
            Paths.Clear();
            if(found)
            return true;
            else return false;
        }

        /// <summary>
        /// Same search as findPathNPCs, except a tile can be entered only when IsRoad is set as
        /// well as MovementBlockedEnemies being 0, seeds included. The start tile need not be a
        /// road. A target that is not a road is never reached, so the call returns false with an
        /// empty GloriousPath.
        /// </summary>
        public bool findPathNPCsOnlyRoads(int targetPosX, int targetPosY, int startPosX, int startPosY, out List<Vector2> GloriousPath, NPC currentUnit = null)
        {

            GloriousPath = new List<Vector2>();
            Paths = new List<List<Vector2>>();



            Field tempField;
            // Same full reset as the other method, so a road search also wipes the per-tile data
            // left by an earlier unrestricted search.
            for (int i = 0; i < GameManager.BattleManager.Spielfeld.GetLength(0); i++)
            {
                for (int i2 = 0; i2 < GameManager.BattleManager.Spielfeld.GetLength(1); i2++)
                {
                    tempField = GameManager.BattleManager.Spielfeld[i, i2];
                    tempField.Steps = 99999;
                    tempField.CurrentPath = new List<Vector2>();
                }
            }

            bool found = false;

            if (!found && startPosX + 1 < GameManager.BattleManager.CurrentLevelSizeX)
            {
                // A start with no unblocked road neighbour leaves Paths empty. The first pass then
                // counts no live path and the search returns false at once.
                if (GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].IsRoad)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX + 1, startPosY);

                    // As in the other method, the reference is taken before the Add, so a road
                    // target adjacent to the start comes back as [target].
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true; 
                        GloriousPath = Paths[Paths.Count - 1];   
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX + 1, startPosY].CurrentPath = Paths[Paths.Count - 1];
                }


            }
            if (!found && startPosX - 1 >= 0)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].IsRoad)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX - 1, startPosY);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1]; 
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX - 1, startPosY].CurrentPath = Paths[Paths.Count - 1];

                }


            }

            if (!found && startPosY + 1 < GameManager.BattleManager.CurrentLevelSizeY)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].IsRoad)
                {
                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX, startPosY + 1);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1]; 
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY + 1].CurrentPath = Paths[Paths.Count - 1];

                }


            }
            if (!found && startPosY - 1 >= 0)
            {
                if (GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].IsRoad)
                {

                    Paths.Add(new List<Vector2>());
                    Vector2 tempVector = new Vector2(startPosX, startPosY - 1);
                    if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                    {
                        found = true;
                        GloriousPath = Paths[Paths.Count - 1]; 
                    }

                    Paths[Paths.Count - 1].Add(tempVector);
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].Steps = 1;
                    GameManager.BattleManager.Spielfeld[startPosX, startPosY - 1].CurrentPath = Paths[Paths.Count - 1];

                }


            }

            int counter = 0;

            // Each pass works as in the other method: every live path's last tile is expanded
            // once, right first in place, then left, up and down as in-place growth or forks.
            while (!found)
            {
                counter++;
                //pathbuilding
                int shortestArray = 0;
                for (int x = Paths.Count - 1; x >= 0; x--)
                {

                    List<Vector2> currentPos = Paths[x];

                    if (currentPos.Count < 1)
                    {
                        continue;
                    }



                    shortestArray++;
                    bool addedPath = false;
                    int currentPosCounter = currentPos.Count;
                    // The expanded tile is always a road tile, because only road tiles are ever
                    // appended to a path here.
                    int tempPosX = Convert.ToInt32(currentPos[currentPosCounter - 1].x);
                    int tempPosZ = Convert.ToInt32(currentPos[currentPosCounter - 1].y);

                    //rechts
                    if (tempPosX + 1 < GameManager.BattleManager.CurrentLevelSizeX)
                    {
                        // Every neighbour test carries IsRoad between the blocking test and the
                        // Steps test. Off-road tiles therefore keep Steps 99999 and never get a
                        // CurrentPath, and road tiles reachable only across off-road tiles stay
                        // unreached.
                        if (GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].IsRoad && GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].Steps > currentPos.Count + 1)
                        {
                            // Empties the slower road path that reached this tile first, so the
                            // next pass skips it.
                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].Steps = currentPos.Count + 1;
                            addedPath = true;
                            Vector2 tempVector = new Vector2(tempPosX + 1, tempPosZ);
                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;
                                GloriousPath = currentPos; 
                            }

                            currentPos.Add(tempVector);
                            currentPosCounter = currentPosCounter + 1;

                            GameManager.BattleManager.Spielfeld[tempPosX + 1, tempPosZ].CurrentPath = currentPos;

                        }
                    }

                    //links
                    if (!found && tempPosX - 1 >= 0)
                    {
                        // Left, like up and down below, is skipped once found is set; only the
                        // right step runs for the rest of the pass.
                        if (GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].IsRoad && GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX - 1, tempPosZ);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }



                            // The first direction to succeed grows the path itself; any later
                            // direction in the same pass forks a copy.
                            if (!addedPath)
                            {

                                if (currentPos[currentPos.Count - 1].x - tempVector.x > 1 || currentPos[currentPos.Count - 1].x - tempVector.x < -1 || currentPos[currentPos.Count - 1].y - tempVector.y > 1 || currentPos[currentPos.Count - 1].y - tempVector.y < -1 ||
                                    (currentPos[currentPos.Count - 1].x - tempVector.x > 0 || currentPos[currentPos.Count - 1].x - tempVector.x < 0) && (currentPos[currentPos.Count - 1].y - tempVector.y > 0 || currentPos[currentPos.Count - 1].y - tempVector.y < 0))
                                {
                                    Debug.Log("temppath: " + currentPos[currentPos.Count - 1].x + ", " + currentPos[currentPos.Count - 1].y);
                                    Debug.Log("PROBLEM: " + tempVector.x + ", " + tempVector.y);
                                }
                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath = currentPos;

                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }

                            }
                            else
                            {
                                // The fork is currentPos minus the tile appended earlier in this
                                // pass, plus the new road tile; that tile's CurrentPath then
                                // points at the fork.
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                GameManager.BattleManager.Spielfeld[tempPosX - 1, tempPosZ].CurrentPath = Paths[Paths.Count - 1];

                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }



                        }

                    }

                    //oben
                    if (!found && tempPosZ + 1 < GameManager.BattleManager.CurrentLevelSizeY)
                    {
                        // Up (+y) must also be a road; a road junction is where forks appear, one
                        // per extra branch beyond the first.
                        if (GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].IsRoad && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX, tempPosZ + 1);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }


                            if (!addedPath)
                            {

                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath = currentPos;
                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }
                            }
                            else
                            {
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ + 1].CurrentPath = Paths[Paths.Count - 1];
                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }
                        }


                    }

                    //unten
                    if (!found && tempPosZ - 1 >= 0)
                    {
                        // Down (-y) is the last direction, with the same road, blocking and Steps
                        // tests.
                        if (GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].MovementBlockedEnemies == 0 && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].IsRoad && GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].Steps > currentPos.Count + 1)
                        {
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath.Clear();
                            GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].Steps = currentPos.Count + 1;
                            Vector2 tempVector = new Vector2(tempPosX, tempPosZ - 1);

                            if (tempVector.x == targetPosX && tempVector.y == targetPosY)
                            {
                                found = true;

                            }

                            if (!addedPath)
                            {
                                currentPos.Add(tempVector);
                                currentPosCounter = currentPosCounter + 1;
                                addedPath = true;
                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath = currentPos;
                                if (found)
                                {
                                    GloriousPath = currentPos; 
                                }
                            }
                            else
                            {
                                Paths.Add(new List<Vector2>());

                                for (int i = 0; i < currentPos.Count - 1; i++)
                                {
                                    Paths[Paths.Count - 1].Add(new Vector2(currentPos[i].x, currentPos[i].y));
                                }

                                Paths[Paths.Count - 1].Add(tempVector);

                                GameManager.BattleManager.Spielfeld[tempPosX, tempPosZ - 1].CurrentPath = Paths[Paths.Count - 1];
                                if (found)
                                {
                                    GloriousPath = Paths[Paths.Count - 1]; 
                                }
                            }


                        }


                    }
                    // A path following a single road with no branches keeps growing in place pass
                    // after pass; when the road ends or is blocked, it is emptied here.
                    if (!addedPath)
                    {
                        currentPos.Clear();
                    }

                }

                // No live road path was left, so the search gives up with found still false.
                if (shortestArray == 0)
                {

                    break;
                }
                
            }

            // Only the outer list is emptied; the returned road path keeps its tiles.
            Paths.Clear();
            if (found)
                return true;
            else return false;
        }
    }
}
