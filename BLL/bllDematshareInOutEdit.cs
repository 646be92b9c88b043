using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDematshareInOutEdit : bllBase
    {
        public bllDematshareInOutEdit(modUser user) : base(user)
        {
        }

        // TODO SaveDematShareEditionDet (MasterService.SaveDematShareEditionDet in DayToDayService.svc.cs)
        public string SaveDematShareEditionDet(DematshareInOutEditDet listDematEdititionparam, List<DematshareInOutEditDetZoom> listDematEditition, modDematshareInOutEdit param, List<DematshareInOutEditDetZoom> listdeleteditems)
        {
            throw new NotImplementedException();
        }

        // TODO getDematShareEditionDet (MasterService.getDematShareEditionDet in DayToDayService.svc.cs)
        public clsZipFile getDematShareEditionDet(modDematshareInOutEdit param)
        {
            throw new NotImplementedException();
        }

        // TODO getDematShareEditionDetZoom (MasterService.getDematShareEditionDetZoom in DayToDayService.svc.cs)
        public clsZipFile getDematShareEditionDetZoom(DematshareInOutEditDet listDematEditition)
        {
            throw new NotImplementedException();
        }
    }
}
