-- Test data, loaded after db/FFMS.sql: the accounts that the first commit's tests expect in
-- family 1 (demouser unlocked, test2 locked), a disabled family 2, families 3 to 6 for the tests
-- through the managers and the pages for the access checks.
insert into UserInfo (Fam_FamilyId, Per_PermissionId, RealName, Acount, PassWord) values
    (1, 1, 'Demo User', 'demouser', '123456'),
    (1, 2, 'Test Two', 'test2', '123456');
insert into FamilyInfo (FamilyStatusFlag) values (1), (0), (0), (0), (0);
insert into PageUrl (id, PageUrl) values (1, 'Books.aspx'), (2, 'Report.aspx'), (20, 'Broken.aspx');
-- A root category with a child, and entries in two months of 2026, for the example program.
insert into ExpenditureInfo (Fam_FamilyId, ExpenditureName, ExpenditureType, ExpenditureParentId) values
    (1, 'Food', 1, 0);
insert into ExpenditureInfo (Fam_FamilyId, ExpenditureName, ExpenditureType, ExpenditureParentId) values
    (1, 'Fruit', 1, 1);
insert into BooksInfo (Exp_ExpenditureId, Use_UserId, ExpenditureDate, ExpenditureMoney, Remark) values
    (2, 1, '2026-01-15', 12.50, 'apples'),
    (2, 1, '2026-03-02', 30.00, 'oranges');
