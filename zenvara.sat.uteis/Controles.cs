/*
 * Tracks, in memory, the control number and key registered for each numbered caixa, so that a
 * repeated control number can be caught. Add only inserts when the caixa has no entry, or after
 * removing its entry, so it keeps at most one entry per caixa. Update fills in the key and the
 * bImp flag, GetChave reads the key back, and Del drops the entry. Add, when it meets a repeat,
 * and Update both write the key into variaveis.Instance.Param.UltimoCFe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static zenvara.sat.uteis.variaveis;

namespace zenvara.sat.uteis
{
	public class Controles
	{
		protected class Controle
		{
			private int ncaixa = 0;
			public int nCaixa { get { return ncaixa; } set { ncaixa = value; } }

			private int ncontrole = 0;
			public int nControle { get { return ncontrole; } set { ncontrole = value; } }

			private string nchave = string.Empty;
			public string nChave { get { return nchave; } set { nchave = value; } }

			private bool bimp = false;
			public bool bImp { get { return bimp; } set { bimp = value; } }
		}

		private List<Controle> controles;

		public Controles()
		{
			controles = new List<Controle>();
		}

		/// <summary>
		/// A numCaixa that doesn't parse becomes caixa 0. This returns false only when the caixa
		/// already holds the same nControle. For example, calling Add("1", 5) twice makes the
		/// second call return false and copy the stored key into UltimoCFe.
		/// </summary>
		public bool Add(string numCaixa, int nControle)
		{
			int nCaixa = 0;
			int.TryParse(numCaixa, out nCaixa);
			var _ctrCaixa = from c in controles where c.nCaixa == nCaixa select c;

			if(_ctrCaixa.ToList().Count < 1) {
				controles.Add(new Controle {nCaixa = nCaixa, nControle = nControle});
				return true;
			} else {
				var _ctrControle = _ctrCaixa.Where(c => c.nControle == nControle);

				if(_ctrControle.ToList().Count > 0) {
					variaveis.Instance.Param.UltimoCFe = _ctrControle.ToList()[0].nChave;
					return false;
				} else {
					controles.Remove(_ctrCaixa.ToList()[0]);
					controles.Add(new Controle { nCaixa = nCaixa, nControle = nControle });
					return true;
				}
			} 
		}

		/// <summary>
		/// Needs an entry for this exact pair, added earlier by Add; with none, indexing the empty
		/// result throws.
		/// </summary>
		public void Update(int nCaixa, int nControle, string nChave, bool bImp)
		{
			var _ctrCaixa = from c in controles where c.nCaixa == nCaixa && c.nControle == nControle select c;
			var _ctrUpd = _ctrCaixa.ToList()[0];
			_ctrUpd.nChave = nChave;
			_ctrUpd.bImp = bImp;

			variaveis.Instance.Param.UltimoCFe = nChave;
		}

		public string GetChave(string numCaixa, int nControle)
		{
			// Unlike Add and Del, int.Parse throws on a non-numeric numCaixa.
			int nCaixa = int.Parse(numCaixa);
			var _ctrCaixa = (from c in controles where c.nCaixa == nCaixa && c.nControle == nControle select c).ToList()[0];
			return _ctrCaixa.nChave;
		}

		public void Del(string numCaixa, int nControle)
		{
			int nCaixa = 0;
			int.TryParse(numCaixa, out nCaixa);
			var _ctrCaixa = from c in controles where c.nCaixa == nCaixa select c;
			var _ctrControle = _ctrCaixa.Where(c => c.nControle == nControle);

			if(_ctrControle.ToList().Count > 0) {
				controles.Remove(_ctrControle.ToList()[0]);
			}
		}
			
	}
}
