/*
 * Plain data holder for one quiz player, filled by DataManager.LoadTeams. It keeps the surname
 * that serves as the answer, the teams in file order, and the tip texts, with status and position
 * stored once in English and once in Spanish.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player {

	string name;
	List<string> teams = new List<string>();
	string tipName;
	string tipNationality;
	string status;
	string estado;
	string pos;
	string posicion;
	bool used;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public string getName()
	{
		return name;
	}

	/// <summary>
	/// Throws if i is outside 0 to getTeamLength() - 1.
	/// </summary>
	public string getTeams(int i)
	{
		return teams [i];
	}

	public void setName(string name)
	{
		this.name = name;
	}

	public void setTeam(string s)
	{
		teams.Add (s);
	}

	public int getTeamLength()
	{
		return this.teams.Count;
	}

	public void setUsed()
	{
		used = true;
	}

	public bool getUsed()
	{
		return used;
	}

	public void setNationalityTip(string nationality)
	{
		this.tipNationality = nationality;
	}

	public void setNameTip(string name)
	{
		this.tipName = name;
	}

	public string getTipName()
	{
		return this.tipName;
	}

	public string getTipNationality()
	{
		return this.tipNationality;
	}

	public void setTipStatus(string status){
		this.status = status;
	}

	public string getTipStatus(){
		return this.status;
	}

	/// <summary>
	/// pos holds the English position (JSON "Position") and posicion the Spanish one ("Posicion"),
	/// while status and estado pair the same way.
	/// </summary>
	public void setTipPosition(string pos){
		this.pos = pos;
	}

	public string getTipPos(){
		return this.pos;
	}

	public void setTipPosicion(string pos){
		this.posicion = pos;
	}

	public string getTipPosicion(){
		return this.posicion;
	}

	public string getTipEstado(){
		return this.estado;
	}

	public void setTipEstado(string estado){
		this.estado = estado;
	}
}
